/*
 * Shows the child sprites faintly while Logic.hasDefence is true. Update compares that state with
 * the previous frame's: gaining defence sets every sprite to alpha 0.3, and losing it blinks them
 * out. While defence lasts, the object is moved onto the ground every frame by raycasting.
 */
using UnityEngine;
using System.Collections;

public class Shadow : MonoBehaviour {

    int lastState;
    int currentState;
    public SpriteRenderer[] sprites;
    float alpha = 0.3f;

    void Start()
    {
        sprites = this.GetComponentsInChildren<SpriteRenderer>();
        currentState = 0;
        // -1 means no state has been applied yet, so the first frame always applies one, hiding
        // the sprites without a blink.
        lastState = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Logic.hasDefence)
            currentState = 1;
        else
            currentState = 0;

        if (currentState != lastState)
        {
            if (currentState == 0)
            {
                if (lastState != -1)
                    StartCoroutine("Disappear", 8);
                else
                    for (int i = 0; i < sprites.Length; i++)
                        sprites[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                // Disappear is started by name, so a running blink stops when the shield returns.
                StopCoroutine("Disappear");
                for (int i = 0; i < sprites.Length; i++)
                    sprites[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, alpha);
            }
        }

        lastState = currentState;
        
        if(currentState == 1)
        {
            // A parent y scale of exactly 1 counts as upright: cast up from y -1000 and sit 83
            // below the hit. Otherwise cast down from 1000 and sit 83 above it.
            if (transform.parent.localScale.y == 1)
            {
                RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(this.transform.position.x, -1000), Vector2.up);
                // The first Ground-tagged hit in the array is used; with none, the position stays
                // as it was.
                foreach (RaycastHit2D hit in hits)
                {
                    if (hit.collider.gameObject.tag == "Ground")
                    {
                        this.transform.position = new Vector3(this.transform.position.x, hit.point.y - 83, this.transform.position.z);
                        break;
                    }
                }
            }
            else
            {
                RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(this.transform.position.x, 1000), -Vector2.up);
                foreach (RaycastHit2D hit in hits)
                {
                    if (hit.collider.gameObject.tag == "Ground")
                    {
                        this.transform.position = new Vector3(this.transform.position.x, hit.point.y + 83, this.transform.position.z);
                        break;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Example with 8: even counts show alpha 0.3 and odd counts hide, so the sprites toggle eight
    /// times over about 0.4 s and end hidden at count 1.
    /// </summary>
    IEnumerator Disappear(int blinkCount)
    {
        while (blinkCount != 0)
        {
            if (blinkCount % 2 == 1)
            {
                for (int i = 0; i < sprites.Length; i++)
                    sprites[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                for (int i = 0; i < sprites.Length; i++)
                    sprites[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, alpha);
            }
            blinkCount--;
            yield return new WaitForSeconds(.05f);
        }
    }
}

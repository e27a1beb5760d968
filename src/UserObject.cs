// One row of the ranking window (RankingWindowNew's four items and its own row). The row object
// holds a UnityEngine.UI.Mask (the window switches it on an empty row) and these children, found by
// name directly under the row:
//   "Place"   Text: the place ("N/A" when unknown)
//   "Name"    Text: the player's name
//   "Meters"  Text: the best distance in meters
//   "Country" Text: the country code
//   "Avatar"  Image: the player's picture (the window's default avatar when there is none)
//   "Me"      any object, optional: active only while the row shows the player
using UnityEngine;
using UnityEngine.UI;

public class UserObject : MonoBehaviour {
    public string UserId { get; set; }

    public bool IsMe {
        set {
            Transform me = transform.FindChild("Me");
            if (me != null) {
                me.gameObject.SetActive(value);
            }
        }
    }

    public string Name {
        set { SetText("Name", value); }
    }

    public string Place {
        set { SetText("Place", value); }
    }

    public string Meters {
        set { SetText("Meters", value); }
    }

    public string Country {
        set { SetText("Country", value); }
    }

    public Sprite Image {
        set {
            UnityEngine.UI.Image avatar = Child<UnityEngine.UI.Image>("Avatar");
            if (avatar != null) {
                avatar.sprite = value;
            }
        }
    }

    private T Child<T>(string childName) where T : Component {
        Transform child = transform.FindChild(childName);
        return child != null ? child.GetComponent<T>() : null;
    }

    private void SetText(string childName, string value) {
        Text text = Child<Text>(childName);
        if (text != null) {
            text.text = value;
        }
    }
}

/*
 * Shows the gap between the current run distance and a target record, which is the player's own
 * best when offline or without a friend rank. Until the target is passed, an animator trigger
 * fires at each new 500 m band. The first time it is passed, a bump plays and one flying coin
 * reward is granted. A pending avatar download starts from Update and, when done, swaps in the
 * friend's picture scaled to the default picture's size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OutrunFriend : MonoBehaviour
{
    public static OutrunFriend main;

    [SerializeField]
    private Transform flyingCoinPrefab;

    [SerializeField]
    private Transform coinFlyTarget;

    [SerializeField]
    private AnimationCurve coinAlphaAnimationCurve;

    [SerializeField]
    private AnimationCurve coinScaleAnimationCurve;

    public GameObject window;
    public TextMesh textMesh;
    public SpriteRenderer picture;
    public Sprite defaultPicture;
    /// <summary>
    /// -1 means no target yet; Update then shows "..." and skips every comparison.
    /// </summary>
    public int friendsRecord;
    string pictureUrl = string.Empty;
    private bool needDownload = false;
    private UserRank friendUserRank;
    private bool isFriendBeaten = false; // to play fly anim only 1 time
    private int prev500Count = 0;
    private Animator selfAnimator;
    private const string ANIM_TRIGGER_RESET = "reset";
    private const string ANIM_TRIGGER_BUMP = "bump";
    private const string ANIM_TRIGGER_BUMP_NOT_CHECKED = "bump_not_checked";
    /// <summary>
    /// Captured in Awake before any rescale, so SetFriend can restore the avatar after a downloaded
    /// picture changed it.
    /// </summary>
    private Vector3 initialAvatarImageScale = Vector3.one;

    void Awake()
    {
        main = this;
        needDownload = false;
        friendsRecord = -1;
        this.initialAvatarImageScale = this.picture.transform.localScale;
        this.selfAnimator = this.GetComponent<Animator>();
    }

    private void Start()
    {
        this.SetFriend();
    }

    private void PlayIconAnimation(string trigger)
    {
        if (this.selfAnimator != null)
        {
            // All three triggers are cleared first, so a trigger still pending from an earlier
            // call cannot fire after the new one.
            this.selfAnimator.ResetTrigger(OutrunFriend.ANIM_TRIGGER_BUMP);
            this.selfAnimator.ResetTrigger(OutrunFriend.ANIM_TRIGGER_BUMP_NOT_CHECKED);
            this.selfAnimator.ResetTrigger(OutrunFriend.ANIM_TRIGGER_RESET);

            this.selfAnimator.SetTrigger(trigger);
        }
    }

    private int updateFramesSkipCounter = 0;

    void Update()
    {
        if (needDownload)
        {
            needDownload = false;
            if (friendUserRank != null)
            {
                Debug.Log("Start download.");

                StartCoroutine(WaitAvatarDownloading(LeaderBoardManager.Instance.DownloadPicture(friendUserRank)));
            }
        }

        if (friendsRecord == -1)
        {
            this.textMesh.text = "...";
        }
        else
        {
            this.updateFramesSkipCounter++;
            // The label refreshes only every tenth frame. Distance 420 against a record of 500
            // gives diff -80 and "- 80 m", and equal values show "- 0 m".
            if ((this.updateFramesSkipCounter % 10) == 0)
            {
                int diff = (int)Logic.main._distance - friendsRecord;
                this.textMesh.text = (diff > 0 ? "+ " : "- ") + Mathf.Abs(diff) + " m";
            }

            // Only a strictly greater distance counts as beaten, and the flag limits the bump and
            // the coin reward to one per SetFriend call.
            if (!isFriendBeaten && (friendsRecord < Logic.main._distance))
            {
                isFriendBeaten = true;

                this.PlayIconAnimation(OutrunFriend.ANIM_TRIGGER_BUMP);

                FlyingCoin.TakeCoinReward(1, transform, coinFlyTarget, flyingCoinPrefab, coinAlphaAnimationCurve, coinScaleAnimationCurve, new Vector3(0f, -300f), new Vector3(0, -500f), 0f, true);
            }

            if (!isFriendBeaten)
            {
                // Integer division gives the 500 m band, so 1020 m is band 2. Band 0 matches the
                // reset prev500Count, so nothing fires before 500 m.
                int curr500Count = (int)(Logic.main._distance / 500);
                if (curr500Count != prev500Count)
                {
                    prev500Count = curr500Count;
                    this.PlayIconAnimation(OutrunFriend.ANIM_TRIGGER_BUMP_NOT_CHECKED);
                }
            }
        }
    }

    public void SetFriend()
    {
        this.PlayIconAnimation(OutrunFriend.ANIM_TRIGGER_RESET);

        // Resets the beaten flag and the band counter so the animations and the reward can happen
        // again after this call.
        isFriendBeaten = false;
        prev500Count = 0;
        friendsRecord = -1;
        picture.sprite = defaultPicture;
        this.picture.transform.localScale = this.initialAvatarImageScale;

        if (friendsRecord == -1)
        {
            if (!TestNetworckConnetion.isConnected || friendUserRank == null)
            {
                // Offline, or with no friend to chase, the player's own best distance is the target.
                friendsRecord = (int)Logic._bestDistance;
            }
        }
    }

    /// <summary>
    /// Runs the download as a nested coroutine and waits for it before reading
    /// friendUserRank.Image.
    /// </summary>
    private System.Collections.IEnumerator WaitAvatarDownloading(System.Collections.IEnumerator downloadProcess)
    {
        yield return StartCoroutine(downloadProcess);

        if (friendUserRank != null && friendUserRank.Image != null && friendUserRank.Image.texture != null)
        {
            picture.sprite = friendUserRank.Image;
            // Ratio of default to downloaded texture size: a 256 px wide picture against a 128 px
            // default gives 0.5, so it shows at the default picture's size. z keeps the initial
            // scale.
            float scaleFactorX = ((float)this.defaultPicture.texture.width / (float)this.picture.sprite.texture.width);
            float scaleFactorY = ((float)this.defaultPicture.texture.height / (float)this.picture.sprite.texture.height);
            this.picture.transform.localScale = new Vector3(scaleFactorX * this.initialAvatarImageScale.x, scaleFactorY * this.initialAvatarImageScale.y, this.initialAvatarImageScale.z);
        }
        else
        {
            Debug.LogWarning("Cannot fetch friend avatar because is NULL");
        }
    }
}

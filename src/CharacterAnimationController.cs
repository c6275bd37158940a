using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
    private new Animation animation;
    private DirectPlayerControl playerControl;

    /// <summary>
    /// Starting true means a still player gets the idle clip on the first frame after the intro.
    /// </summary>
    private bool wasMoving = true;
    public float timeSinceStart = 0;
    
    private bool isIntro = true;

    void Awake()
    {
        animation = GetComponent<Animation>();
        playerControl = GetComponent<DirectPlayerControl>();
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceStart += Time.deltaTime;
        if (isIntro && timeSinceStart < 6f)
        {
            return;
        }
        // True only on the first frame past 6 seconds, so the appear clip is started exactly once.
        if (isIntro && timeSinceStart - Time.deltaTime < 6f)
        {
            animation.Play("Player Appear");
            return;
        }
        // Until the appear clip finishes, move and idle clips are held back; then the intro is over.
        if (isIntro && animation.isPlaying)
        {
            return;
        }
        isIntro = false;
        
        if (playerControl.isMoving && !wasMoving)
        {
            animation.Play("Basic Move");
        }
        else if (!playerControl.isMoving && wasMoving)
        {
            animation.Play("Basic Idle");
        }
        wasMoving = playerControl.isMoving;
    }
}

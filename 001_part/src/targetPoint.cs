/*
 * Holds a target's tuning values and shrinks the target away once Remove is called. Remove only
 * sets isRemoving. Update then scales the transform down linearly over removeDuration seconds, and
 * finally hides its UI Image and disables the component, which stops further updates.
 */
using UnityEngine;
using Steamworks;

public class targetPoint : MonoBehaviour
{
    public Vector2 offset;
    public float pointsReward;
    public int speedEffect;
    public bool swapsTarget;
    public bool isSolid;
    public int minSpawn = 1;
    public int maxSpawn = 1;
    public bool avoidEdge;
    public float cumulativeBonus;
    public bool freezeBall;
    public float addTimePercentage;
    public bool disableGridPoints;

    public bool isRemoving;
    public float removeDuration = 0.5f;
    private float removeTimer;
    public GameObject hitEffect;
    private Transform pointTransform;


    // Use this for initialization
    public virtual void Start()
    {
        pointTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (isRemoving)
        {
            // Scale runs from 1 to 0. With removeDuration 0.5 and 0.25 s elapsed, the scale is
            // 0.5. Clamp01 keeps it from going negative on the frame that overshoots.
            float scale = 1 - removeTimer / removeDuration;
            scale = Mathf.Clamp01(scale);
            pointTransform.localScale = new Vector3(scale, scale, scale);
            removeTimer += Time.deltaTime;
            if (removeTimer >= removeDuration)
            {
                GetComponent<UnityEngine.UI.Image>().enabled = false;
                this.enabled = false;
            }
        }
    }

    public virtual void Remove()
    {
        isRemoving = true;
    }
}

/*
 * Jellyfish that alternates between sinking toward a random point below it and rising toward a
 * random point above. Each frame it eases position and rotation toward the current goal. Goals are
 * clamped to the extents box, and a clamped rising goal makes the next sink deeper. Arriving
 * within 3 units switches legs.
 */
using UnityEngine;
using System.Collections;

public class Jellyfish : MonoBehaviour {

    /// <summary>
    /// Local-space bounds: max x, min x, max y, min y.
    /// </summary>
    public float[] extents = new float[4];

    float toRot;
    private Quaternion newRotation;
    /// <summary>
    /// fromPos starts at zero, so the first angle of travel is measured from the local origin.
    /// </summary>
    Vector3 toPos, fromPos = Vector3.zero;
    bool moveDown, moveDiagnol;
    Vector3 returnHomePosition;
    /// <summary>
    /// Upper bound of the next sink distance: normally 20, and 80 after a clamped rising goal.
    /// </summary>
    float downRandom = 20;
    bool wasAttacked;

    // Use this for initialization
    void Start () {
        PickRandomDownGoal();
        moveDown = true;
        StartCoroutine(DelayedStartAnimation());
    }

    // Update is called once per frame
    void Update () {
	    // While wasAttacked is set, both legs are skipped and FixExtents does no clamping.
	    if(!wasAttacked && moveDown)
        {
            MoveDown();
        }

        if(!wasAttacked && moveDiagnol)
        {
            MoveDiagnol();
        }
    }

    IEnumerator DelayedStartAnimation()
    {
        // Random.Range with ints excludes the max, so the delay is 0 or 1 second.
        yield return new WaitForSeconds(Random.Range(0, 2));
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("swim");
    }

    private void PickRandomDownGoal()
    {
        // The float overload applies here, giving a sink of 10 up to downRandom units.
        toPos = (transform.localPosition + (Vector3.down * Random.Range(10, downRandom)));

        FixExtents();
        // Reset after use, so a deep sink applies to one leg only.
        downRandom = 20;

        // The sinking leg adds 90 degrees to the travel angle; the rising leg subtracts 90.
        toRot = GetAngleOfTravel() + 90;
        newRotation = Quaternion.AngleAxis(toRot, Vector3.forward);

    }

    private void PickRandomDiagonalGoal()
    {
        // Integer ranges: up 15 to 29, and the left and right terms combine into an x shift of -59
        // to 59.
        toPos = transform.localPosition + (Vector3.up * Random.Range(15, 30)) + (Vector3.left * Random.Range(-30, 30)) + (Vector3.right * Random.Range(-30, 30));
        if (FixExtents())
        {
            downRandom = 80;
        }

        toRot = GetAngleOfTravel() - 90;
        newRotation = Quaternion.AngleAxis(toRot, Vector3.forward);
    }

    private void MoveHome()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, toPos, 0.5f);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, newRotation, 0.03f);
        if(CheckGoal())
        {
            moveDown = false;
            fromPos = transform.localPosition;
            PickRandomDiagonalGoal();
            moveDiagnol = true;
        }
    }

    private void MoveDown()
    {
        // Lerps a fixed fraction of the remaining distance each frame, so movement slows near the
        // goal; the fraction is 0.006 here and 0.01 when rising.
        transform.localPosition = Vector3.Lerp(transform.localPosition, toPos, 0.006f);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, newRotation, 0.03f);
        if (CheckGoal())
        {
            moveDown = false;
            fromPos = transform.localPosition;
            PickRandomDiagonalGoal();
            moveDiagnol = true;
        }
    }

    private void MoveDiagnol()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, toPos, 0.01f);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, newRotation, 0.03f);
        if (CheckGoal())
        {
            moveDiagnol = false;
            fromPos = transform.localPosition;
            PickRandomDownGoal();
            moveDown = true;
        }
    }

    /// <summary>
    /// Returns true if any axis was clamped; only the rising-goal picker uses the result.
    /// </summary>
    private bool FixExtents()
    {
        if(wasAttacked)
        {
            return false;
        }
        bool clamped = false;
        if (toPos.x > extents[0])
        {
            toPos.x = extents[0];
            clamped = true;
        }
        if (toPos.x < extents[1])
        {
            toPos.x = extents[1];
            clamped = true;
        }
        if(toPos.y > extents[2])
        {
            toPos.y = extents[2];
            clamped = true;
        }
        if(toPos.y < extents[3])
        {
            toPos.y = extents[3];
            clamped = true;
        }

        return clamped;
    }

    private bool CheckGoal()
    {
        // A threshold is needed because lerping by a fraction never exactly reaches toPos.
        bool arrived = (toPos - transform.localPosition).magnitude < 3;
        if (arrived) wasAttacked = false;
        return arrived;
    }

    private float GetAngleOfTravel()
    {
        // Atan2 gives radians from fromPos to toPos, and multiplying by 180/3.14 converts them to
        // degrees; straight up gives about 90.
        return Mathf.Atan2(toPos.y - fromPos.y, toPos.x - fromPos.x) * 180 / 3.14f;
    }
}

/*
 * Turns a let's eyes toward a body inside its trigger. The player is always tracked, while enemies
 * are tracked only when the player is not inside.
 */
using UnityEngine;

public class LetLogic : MonoBehaviour
{
    public Transform trsEyes;

    /// <summary>
    /// Set on player trigger enter and cleared on exit.
    /// </summary>
    bool playerIsStay;

    // Use this for initialization
    void Start ()
    {
		
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "PlayerBody")
        {
            Vector3 dir = (GameLogic.LinkOnObj.plController.bodyTransform.position - transform.position).normalized;
            // Example: a player directly to the right gives atan2 0°, minus 215 is -215,
            // normalised to 145°.
            float angle = normalizeAngle(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 215);
            trsEyes.eulerAngles = new Vector3(0, 0, angle);
        } else if (coll.gameObject.tag == "EnemyBody" && ! playerIsStay)
        {
            Vector3 dir = (coll.transform.position - transform.position).normalized;
            float angle = normalizeAngle(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 215);
            trsEyes.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag=="PlayerBody"){
            playerIsStay=true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerBody")
        {
            playerIsStay = false;
        }
    }
    private float normalizeAngle(float angle)
    {
        // Adds 360 once, so inputs from -360 upward become non-negative and lower values stay
        // negative.
        return angle < 0 ? angle + 360 : angle;
    }
}

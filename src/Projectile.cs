/*
 * Flies its object each frame along an arc to the tile held by plateau.Instance.isTile at Start,
 * turning it along its path; on arrival it destroys itself and calls
 * plateau.Instance.exploseAndBlastMark.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    [Tooltip("Horizontal speed, in units/sec")]
    public float speed = 10;

    [Tooltip("How high the arc should be, in units")]
    public float arcHeight = 1;

    public GameObject target = null;

    Vector3 targetPos;
    Vector3 startPos;
    Vector3 nextPos;

    void Start() {

        target = plateau.Instance.isTile;

        startPos = transform.position;
        targetPos = target.transform.position;
    }

    void Update() {

        float x0 = startPos.x;
        float x1 = targetPos.x;
        float dist = x1 - x0;

        // m adds speed×|dist|/100 to every frame's step whatever the frame time; for dist 50 and
        // speed 10 that is 5 extra units per frame.
        float m = Mathf.Abs(dist) / 100;
        float nextX = Mathf.MoveTowards(transform.position.x, x1, speed * (Time.deltaTime + m));
        // Divides by dist; a target straight above or below (dist 0) is reached by falling
        // straight down or up to it instead.
        float baseY = dist == 0 ? Mathf.MoveTowards(transform.position.y, targetPos.y, speed * Time.deltaTime) : Mathf.Lerp(startPos.y, targetPos.y, (nextX - x0) / dist);
        // The arc is zero at both ends and equals arcHeight at the midpoint: there
        // (dist/2)×(−dist/2)/(−0.25×dist²) = 1.
        float arc = dist == 0 ? 0 : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
        nextPos = new Vector3(nextX, baseY + arc, transform.position.z);

        transform.rotation = LookAt2D(nextPos - transform.position);

        transform.position = nextPos;

        var next = (Vector2)nextPos;
        var end = (Vector2)targetPos;
        // Compared as Vector2 so z plays no part in arrival.
        if (next == end) Arrived();
    }

    void Arrived() {

        Destroy(this.gameObject);
        plateau.Instance.exploseAndBlastMark();
    }

    // for rotation of the projectile follow the arc
    private  static Quaternion LookAt2D(Vector2 forward) {

        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg );
    }

}

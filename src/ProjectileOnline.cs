using UnityEngine;

/// <summary>
/// Moves a shell in an arc toward the attacked tile, then triggers the explosion.
/// </summary>
public class ProjectileOnline : MonoBehaviour {

  public GameObject target;

  Vector3 targetPos;
  Vector3 startPos;

  // Calculated projectile position for this frame
  Vector3 nextPos;

  [Tooltip("Horizontal speed, in units/sec")]
  public float speed = 10;

  [Tooltip("How high the arc should be, in units")]
  public float arcHeight = 1;

  // Use this for initialization
  void Start () {

    target = oNetplateau.Instance.isTile;

    startPos = transform.position;

    // Determine the target's position
    targetPos = target.transform.position;
  }

  // Update is called once per frame
  void Update () {

    var x0 = startPos.x;
    var x1 = targetPos.x;
    var dist = x1 - x0;

    // Distance to travel in this frame
    float d = Mathf.Abs (dist) / 100;

    var nextX = Mathf.MoveTowards (transform.position.x, x1, speed * (Time.deltaTime + d));

    // This divides by dist, so a target at the same x as the start is reached by moving straight
    // to it instead.
    var baseY = dist == 0 ? Mathf.MoveTowards (transform.position.y, targetPos.y, speed * Time.deltaTime) : Mathf.Lerp (startPos.y, targetPos.y, (nextX - x0) / dist);

    // Parabola that is zero at both ends and reaches arcHeight at the midpoint. For example, with
    // dist 4 and halfway at 2, arc = h*2*(-2)/(-4) = h.
    var arc = dist == 0 ? 0 : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);

    nextPos = new Vector3 (nextX, baseY + arc, transform.position.z);

    transform.rotation = LookAt2D (nextPos - transform.position);

    // Apply the modified position
    transform.position = nextPos;

    Vector2 npos = nextPos;
    Vector2 tpos = targetPos;

    // Vector2 == compares with a small tolerance. MoveTowards lands exactly on x1, so the shell
    // does arrive.
    if (npos == tpos) {
      Arrived ();
    }
  }

  void Arrived() {
    Destroy (gameObject);
    oNetplateau.Instance.exploseAndBlastMark ();
  }

  // Helper to determine the Quaternion for a 2D rotation
  static Quaternion LookAt2D(Vector2 forward) {
    return Quaternion.Euler (0, 0, Mathf.Atan2 (forward.y, forward.x) * Mathf.Rad2Deg);
  }
}

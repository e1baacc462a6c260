using UnityEngine;

public class ProjectileNetwork : MonoBehaviour {

public GameObject target;
private Vector3 targetPos;
private Vector3 startPos;

[Tooltip("Horizontal speed, in units/sec")]
public float speed = 10.0f;
[Tooltip("How high the arc should be, in units")]
public float arcHeight = 1.0f;
private Vector3 nextPos;

// Use this for initialization
void Start () {

target = netplateau.Instance.isTile;

  startPos = transform.position;
  targetPos = target.transform.position;

}

/// <summary>
/// The arc is a parabola over x, zero at both ends and arcHeight at the midpoint. For example,
/// start x 0, target x 4 and arcHeight 1 give 1·2·(-2)/(-0.25·16) = 1 at x 2. Adding dist/100 to
/// the step makes longer shots move faster per frame.
/// </summary>
void Update () {

	// Compute the next position, with arc added in
    float x0 = startPos.x;
    float x1 = targetPos.x;

    float distance = x1 - x0;

    float dist = Mathf.Abs(distance);
    float dt = dist/100;

    float nextX = Mathf.MoveTowards(transform.position.x, x1, speed * (Time.deltaTime + dt) );

    // A target straight above or below (distance 0) is reached by moving straight to it.
    float baseY = distance == 0 ? Mathf.MoveTowards(transform.position.y, targetPos.y, speed * Time.deltaTime) : Mathf.Lerp(startPos.y, targetPos.y, (nextX - x0) / distance);
    float arc = distance == 0 ? 0 : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * distance * distance);
    nextPos = new Vector3(nextX, baseY + arc, transform.position.z);

    // Rotate to face the next position, and then move there
    transform.rotation = LookAt2D(nextPos - transform.position);

    transform.position = nextPos;

    // Do something when we reach the target
    Vector2 _nextPos = nextPos;
    Vector2 _targetPos = targetPos;

    // MoveTowards lands exactly on the target x, where the arc is 0 and the Lerp gives the target
    // y, so the equality test is met.
    if (_nextPos == _targetPos) Arrived();
}

/// <summary>
/// Destroy takes effect at the end of the frame, so exploseAndBlastMark still runs.
/// </summary>
void Arrived () {
  Destroy(gameObject);
  netplateau.Instance.exploseAndBlastMark();
}

private static Quaternion LookAt2D(Vector2 forward) {
return Quaternion.Euler(0,0,Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
}

}

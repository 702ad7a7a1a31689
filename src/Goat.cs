/*
 * Moves a goat between jump points. When its LevelObject is in "Jump" while grounded, it picks the
 * first free point other than the one it stands on, or goes to "Final" if none is free. It then
 * flies there in an arc driven by a coroutine and registers itself on that point through
 * GoatPoint.SetGoat. The isGrounded flag keeps a second jump from starting while one is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using UnityEngine;

public class Goat : MonoBehaviour {
    [SerializeField] private bool isCyclic;
    [SerializeField] private List<Transform> jumpPoints;
    private Vector3 velocity;
    private LevelObject levelObject;
    private int indx;
    [SerializeField] private AnimationCurve animationCurve;
    [SerializeField] private float jumpHeight = 1;
    [SerializeField] private float speed = 3;
    private float time;
    private float normalize;
    bool isGrounded = true;
    private GoatPoint currentPoint;
    private Animator animator;

    private void OnEnable() {
        levelObject = GetComponent<LevelObject>();
        isGrounded = levelObject.CurrentStateName == "Idle";
    }

    private void Start() {
        // The goat is taken to start on the first jump point.
        currentPoint = jumpPoints[0].GetComponent<GoatPoint>();
        animator = GetComponent<Animator>();
    }

    private void Update() {
        if (levelObject.CurrentStateName == "Jump" && isGrounded) {
            bool isDone = false;
            for (int i = 0; i < jumpPoints.Count; i++) {
                GoatPoint point = jumpPoints[i].GetComponent<GoatPoint>();

                if (point.IsFree && currentPoint != point) {
                    indx = i;
                    isDone = true;
                    break;
                }
            }
            if (isDone) {
                // The coroutine sets isGrounded to false before its first yield, so the next
                // Update no longer matches this branch.
                StartCoroutine(Jumping());
            }
            else {
                levelObject.CurrentStateName = "Final";
            }
        }
    }

    float minDist = 0.2f;
    public float dist;

    IEnumerator Jumping() {
        float distance = Vector2.Distance(transform.position, jumpPoints[indx].position);
        var startPos = transform.position;
        isGrounded = false;
        time = 0;

        if (jumpPoints[indx].position.x > startPos.x) {
            animator.SetFloat("Direction", 6);
        }
        else {
            animator.SetFloat("Direction", 2);
        }

        while (!isGrounded) {
            time += Time.deltaTime * speed;
            // Example: with distance 3 and speed 3, normalize rises by 3 per second, so the jump
            // lasts a third of a second. The curve value, scaled by distance and jumpHeight, lifts
            // the goat above the straight line between the points.
            normalize = time / (distance / speed);
            velocity.y = animationCurve.Evaluate(normalize);
            transform.position = Vector3.Lerp(startPos, jumpPoints[indx].position, normalize) + velocity * distance * jumpHeight;
            dist = Vector2.Distance(transform.position, jumpPoints[indx].position);
            if (dist < minDist || normalize >= 1) {
                transform.position = jumpPoints[indx].position;

                levelObject.CurrentStateName = "Idle";
                isGrounded = true;
                jumpPoints[indx].GetComponent<GoatPoint>().SetGoat(GetComponent<LevelObject>());
                // Only a cyclic goat releases the point it left. A non-cyclic goat leaves earlier
                // points in whatever state they hold.
                if (isCyclic)
                    currentPoint.SetFree();
                currentPoint = jumpPoints[indx].GetComponent<GoatPoint>();
            }
            yield return null;
        }

        yield return null;
    }


}

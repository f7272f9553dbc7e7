using UnityEngine;
//主角跳跃动作
//平抛
public class JumpArc : MonoBehaviour {

    public Vector3 pointA;
    public Vector3 pointB;
    private Vector3 speed;
    public float time=3;
    public float g= -10;
    private Vector3 Gravity;
    private bool isJumping;
    private float elapsedTime;

	// Use this for initialization
	void Start () {
        isJumping = true;
        transform.position = pointA;    
        // Vertical speed is chosen so the arc lands on pointB after time seconds: vy = dy/t -
        // g*t/2, e.g. dy 0, t 3, g -10 gives vy 15.
        speed = new Vector3((pointB.x - pointA.x) / time, (pointB.y - pointA.y)/time-0.5f*g*time, (pointB.z - pointA.z) / time);
        Gravity = Vector3.zero;
    }
    
	// Update is called once per frame
	void Update () {
      
    }

    void FixedUpdate()
    {
        if (isJumping)
        {
            // Gravity speed grows with elapsed time, and is added on top of the constant launch
            // speed.
            Gravity.y = g * (elapsedTime += Time.fixedDeltaTime);//实时重力加速

            transform.Translate(speed * Time.fixedDeltaTime);
            transform.Translate(Gravity * Time.fixedDeltaTime);


            // Landing needs pointB's height and its x, reached from the side the jump starts on.
            if (transform.position.y <= pointB.y)
                if (pointB.x < pointA.x ? transform.position.x <= pointB.x : transform.position.x >= pointB.x)
                {
                  
                    isJumping = false;
                    // Snaps exactly to the target to remove the overshoot of the last fixed step.
                    transform.position = pointB;

                }
        }

    }
}

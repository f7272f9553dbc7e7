using UnityEngine;
//球表面光线移动类
public class SphereMoving : MonoBehaviour
{
    public float sMLep = -5;

    public Material SpgereBG;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // rotation.x is a quaternion component in the range -1 to 1, not an angle in degrees.
        if (this.transform.rotation.x <= -2.8)
            this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    void FixedUpdate()
    {
        // Turns at sMLep degrees per second about local X; negative values turn backwards.
        this.transform.Rotate(sMLep * Time.deltaTime, 0, 0, Space.Self);//旋转

    }
}

/*
 * Rotates this object's local rotation each frame about x and y at Speed degrees per second times
 * PlayerController's adSpeet.
 */
using UnityEngine;
//天空移动类
public class SkyMoving : MonoBehaviour {
    public static SkyMoving instance;
    public float rot;
    public GameObject sky;

    public Vector3 SpeedT = new Vector3(0, 0, 0);
    public float Speed = 20;
    float skyX;
    float skyY;
    float skyZ;
    Transform thisTransform;

    // Use this for initialization
    void Start () {

        instance = this;
        thisTransform = this.transform;
        SpeedT = new Vector3(Speed, Speed, 0);
    }
	
	// Update is called once per frame
	void Update () {
        SpeedT = new Vector3(Speed*PlayerController.Instance.adSpeet, Speed * PlayerController.Instance.adSpeet, 0);
        // With Speed 20, adSpeet 1 and deltaTime 0.02, this step is 0.4 degrees on x and y.
        Quaternion deltaRotation = Quaternion.Euler(SpeedT * Time.deltaTime);//欧拉旋转
        thisTransform.localRotation *= deltaRotation;//绑定实例对象的local坐标

    }
}

/*
 * Keeps the newest instance as the static Instance and sets death and jump parameters on the
 * object's Animator.
 */
using UnityEngine;

//玩家小人动画 类
public class SimplePepleA : MonoBehaviour
{
    public static SimplePepleA Instance { get; private set; }
    Animator animator;

    void Awake()//初始化
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A later Awake destroys the earlier instance's whole GameObject immediately, then
            // takes its place.
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

	void Start () {

        animator = gameObject.GetComponent<Animator>();//获取动画组件
	}

	void Update () {

	}

    public void SPDeath()// 死亡  可能会接收击中碰撞的状态
    {
        animator.SetBool("Death_b", true);//打断任何动作

    }

    public void SPJump()// 跳跃
    {
        animator.SetTrigger("Jump_s");

    }

    public void SPIdle()// 跳跃运动中的空中悬浮 和 静止的不加速动态
    {

    }



}

/*
 * A patrolling enemy that stays idle until Play is called. It then cycles through its sprite
 * frames on a timer and slides sideways every frame, turning around when a short ray ahead of it
 * hits an object tagged wall or spiked. Start saves the starting position, scale and speed, and
 * registers GameOver with the GameView's game-over callback list. Each time those callbacks run,
 * the enemy stops and goes back to its saved state until Play is called again.
 */
using DG.Tweening;
using UnityEngine;

public class Enemy : MonoBehaviour {
	private bool m_IsPlay = false;

	private Vector3 m_StartPos;
	private Vector2 m_StartScale;
	private float m_StartMoveSpeed;
	public float m_MoveSpeed = 0.1f;

	//Game Object的帧动画速度
	public float animSpeed=10f;

	//控制两帧的播放时间
	float animTimeInterval;

	//存有多张序列帧图片
	public Sprite[] SpriteArray;

	//帧数索引
	private int frameIndex =0;

	//记录序列帧的数量
	private int animLength =0;

	//计时器
	private float animTimer =0;

	// Use this for initialization
	void Start () {
		//将帧速率取倒数计算
		animTimeInterval =1/animSpeed;
		//获得序列帧数组长度
		animLength = SpriteArray.Length;

		m_StartPos = transform.position;
		m_StartScale = transform.localScale;
		// The speed is saved because ChangeDirection flips its sign. Without this copy, a reset
		// would keep whichever direction the enemy last faced.
		m_StartMoveSpeed = m_MoveSpeed;

		ViewBase<GameView>.Instance.addGameOverEvent (GameOver);
	}
	
	// Update is called once per frame
	void Update () {
		// While the flag is false, neither the animation nor the movement advances.
		if (m_IsPlay == false) {
			return;
		}

		//每一帧时间累加
		animTimer +=Time.deltaTime;
		//如果计时器超过了两张图片之间的切换时间，那么切换到下一帧图像
		if (animTimer> animTimeInterval)
		{
			//重置动画间隔时间
			animTimer -= animTimeInterval;
			//切换动画
			frameIndex++;
			//复位动画播放索引
			frameIndex%=(animLength);
			//动画播放
			GetComponent<SpriteRenderer>().sprite =SpriteArray[frameIndex];

		}

		// Moves m_MoveSpeed world units per frame (0.1 by default) without using Time.deltaTime.
		Move ();
		TurnAtObstacle ();
	}

	public void Play()
	{
		m_IsPlay = true;
	}

	void Move(){
		transform.position = new Vector3 (transform.position.x + m_MoveSpeed, transform.position.y);
	}

	void ChangeDirection(){
		// The sign of scale.x mirrors the sprite and is also what TurnAtObstacle reads to choose
		// its ray direction.
		transform.localScale=new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.y);
		m_MoveSpeed = -m_MoveSpeed;
	}

	public void GameOver(){
		m_IsPlay = false;
		transform.position = m_StartPos;
		transform.localScale = m_StartScale;
		m_MoveSpeed = m_StartMoveSpeed;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{

		// Only colliders tagged Player count. GameView's own m_IsGameOver guard absorbs repeated
		// contacts.
		if (collision.transform.tag == "Player") {
			ViewBase<GameView>.Instance.GameOver ();
		}

	}

	void TurnAtObstacle()
	{
		// A positive x scale means facing right, so the ray is cast rightward. Otherwise it is
		// cast leftward.
		if (transform.localScale.x > 0) {
			// RaycastAll returns every collider within 0.5 units. The break ensures at most one
			// flip per frame, even if several walls are hit.
			RaycastHit2D[] hits = Physics2D.RaycastAll (transform.localPosition, Vector2.right, 0.5f);
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].transform.tag == "wall" || hits [i].transform.tag == "spiked") {
					ChangeDirection ();
					break;
				}
			}
		} else {
			RaycastHit2D[] hits = Physics2D.RaycastAll (transform.localPosition, Vector2.left, 0.5f);
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].transform.tag == "wall" || hits [i].transform.tag == "spiked") {
					ChangeDirection ();
					break;
				}
			}
		}
	}

}

/*
 * Scrolls a row of child balloons sideways without end. Each frame the parent moves, and once the
 * front balloon is fully past the edge it jumps back by balloonLimit times the child count and
 * moves to the queue's tail. init must run after the children exist and direction is set, since it
 * fills the queue in travel order. Start reads the speed and screen size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Archery;

public class BalloonHeadTailMovement : MonoBehaviour, IMovement {

	/// <summary>
	/// The front of the queue is the balloon leading the travel; destroyed balloons compare equal
	/// to null and are dropped by PeekHead.
	/// </summary>
	private Queue queue = new Queue();

	private float moveWidth;
	private float moveHeight;

	private int childSize;
	/// <summary>
	/// Spacing between balloons; the jump is spacing × count, so five balloons 1.2 apart jump 6
	/// units.
	/// </summary>
	private float balloonLimit;

	public bool isMoving;
	public Direction direction;

	public BalloonHorizontalSpeed horizontalSpeed;
	private float moveSpeed;

	void Start() {
		moveSpeed = GameUtils.GetBalloonHorizontalSpeed (horizontalSpeed);
		Vector3 screenToWorld = Utils.ScreenToWorldSize ();
		moveWidth = screenToWorld.x;
		moveHeight = screenToWorld.y;
	}

	void Update() {
		if (!isMoving) {
			return;
		}

		if (transform.childCount <= 0) {
			return;
		}

		switch (direction) {
		case Direction.Left:
			HandleLeft ();
			break;
		case Direction.Right:
			HandleRight ();
			break;
		}
	}

	private void HandleLeft() {
		transform.Translate (Vector3.left * moveSpeed * Time.deltaTime, Space.World);

		GameObject head = PeekHead ();
		if (head == null) {
			Debug.Log ("head is null");
			return;
		}

		Bounds bounds = Utils.getBounds (head);
		Vector3 pos = head.transform.position;
		// Passing -moveWidth by its own half-width means the balloon is entirely beyond that
		// bound.
		if (pos.x <= -moveWidth - bounds.extents.x) {
			// childSize is fixed at init, so the jump stays the same after balloons are destroyed,
			// leaving gaps in the row.
			float x = pos.x + balloonLimit * childSize;
			head.transform.position = new Vector3 (x, pos.y, pos.z);

			head = Dequeue ();
			Enqueue (head);
		}
	}

	private void HandleRight() {
		transform.Translate (Vector3.right * moveSpeed * Time.deltaTime, Space.World);

		GameObject head = PeekHead ();
		if (head == null) {
			Debug.Log ("head is null");
			return;
		}

		Bounds bounds = Utils.getBounds (head);
		Vector3 pos = head.transform.position;
		if (pos.x >= moveWidth + bounds.extents.x) {
			float x = pos.x - balloonLimit * childSize;
			head.transform.position = new Vector3 (x, pos.y, pos.z);

			head = Dequeue ();
			Enqueue (head);
		}
	}

	private GameObject PeekHead() {
		GameObject head;
		// Drops destroyed balloons from the front; Update only calls this while the parent still
		// has children.
		while (true) {
			head = (GameObject)queue.Peek ();
			if (head != null)
				break;
			queue.Dequeue ();
		}
		return head;
	}

	private GameObject Dequeue() {
		return (GameObject)queue.Dequeue ();
	}

	private void Enqueue(GameObject head) {
		queue.Enqueue (head);
	}

	public void init(float balloonLimit) {
		this.balloonLimit = balloonLimit;
		childSize = transform.childCount;
		// For Left travel the child at index 0 leads, and for Right the last child does; other
		// directions leave the queue empty, and Update ignores them.
		switch (direction) {
		case Direction.Left:
		for (int i = 0; i < childSize; i++) {
				GameObject o = transform.GetChild (i).gameObject;
				queue.Enqueue (o);
			}
			break;
		case Direction.Right:
		for (int i = childSize-1; i >=0 ; i--) {
				GameObject o = transform.GetChild (i).gameObject;
				queue.Enqueue (o);
			}
			break;
		}

	}

	public void EnableMovement() {
		isMoving = true;
	}

	public void StopMovement() {
		isMoving = false;
	}
}

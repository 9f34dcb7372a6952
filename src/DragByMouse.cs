/*
 * Picks a 2D physics body with the left mouse button and freezes it when it touches an object
 * whose name contains "Brick". While the button is held, FixedUpdate raycasts under the cursor
 * until it hits a Rigidbody2D and keeps that body in dragObj. On release it zeroes the body's
 * motion, makes it kinematic and clears the selection. The collision callbacks set blockMove,
 * which switches the held-button branch from recording the position to freezing velocity and
 * rotation.
 */
using UnityEngine;

public class DragByMouse : MonoBehaviour {

    public float speed = 5.0f;
    public float maxSpeed = 15.0f;
    private Transform dragObj;
    private RaycastHit2D hit;
    private float length;
    private Vector3 mPositionBeforeCollision = Vector3.zero;

    private bool blockMove;

    private Transform collidedObj;

	// Use this for initialization
	void Start () 
	{
	}

    /// <summary>
    /// Lets other code set or clear the freeze; FixedUpdate clears it again as soon as the button
    /// is up.
    /// </summary>
    public void setBlockMove(bool blockMove)
    {
        this.blockMove = blockMove;
    }
	
	void FixedUpdate () 
	{
		if(Input.GetMouseButton(0)) 
		{
			Vector3 pos;
			
			pos = Input.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay (pos);
                
				if(dragObj == null)
				{
                    // Only a hit with a Rigidbody2D becomes the dragged object; otherwise the pick
                    // is tried again on the next physics step.
                    hit = Physics2D.Raycast(ray.origin, ray.direction);

					if (hit.rigidbody!=null)
					{
						dragObj = hit.transform;
						length = hit.distance;
				}
			}
			else
			{
                if (!blockMove)
                {
                    // Records the last position reached before a brick contact blocks movement.
                    mPositionBeforeCollision = dragObj.position;
                }
                else
                {
                    // While blocked, angular drag, spin, rotation and velocity are zeroed on every
                    // physics step, so the body stays still and upright.
                    dragObj.GetComponent<Rigidbody2D>().angularDrag = 0;
                    dragObj.GetComponent<Rigidbody2D>().angularVelocity = 0;
                    dragObj.GetComponent<Rigidbody2D>().rotation = 0;
                    dragObj.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
				}
			}
			else
			{
				if (dragObj != null)
				{
					// On release the body is also made kinematic, so physics stops moving it until
					// something turns that off again.
					dragObj.GetComponent<Rigidbody2D>().angularDrag = 0;
					dragObj.GetComponent<Rigidbody2D>().isKinematic = true;
					dragObj.GetComponent<Rigidbody2D>().angularVelocity = 0;
					dragObj.GetComponent<Rigidbody2D>().rotation = 0;
                    dragObj.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
				}
				dragObj = null;

                // Cleared here, so the next drag starts unblocked.
                blockMove = false;
			}
			
	}
	
	// Update is called once per frame 
	void Update () 
	{
	}

	void LateUpdate()
	{
	}

    //COLLISIONS FOR BLOCKING DRAGGED OBJECT TO ITS MAX DISTANCES (ONLY FOR STATIC BRICKS)

    void OnCollisionEnter2D(Collision2D other)
    {
        if (C.D && dragObj != null)
        {
            Debug.Log("-----------------------ANOTHER BRICK COLLISION ENTER positioN: " + dragObj.position + " other: " + other.transform.position);
        }

        // The name test is case-sensitive; contacts with any other object leave blockMove
        // unchanged.
        if (other.gameObject.name.Contains("Brick"))
        {
            collidedObj = other.gameObject.transform;

            if (dragObj != null)
            {
                // Making the dragged body kinematic on contact stops the collision response from
                // pushing it.
                dragObj.GetComponent<Rigidbody2D>().isKinematic = true;

                // direction1 points from the brick to the dragged object, and direction2 from the
                // mouse to the object's screen position in pixels. For example, (1,0) and (0,1)
                // give an angle of 90 degrees. The angle is only logged.
                Vector3 direction1 = (dragObj.position - collidedObj.position).normalized;
                Vector3 direction2 = (Camera.main.WorldToScreenPoint(dragObj.position) - Input.mousePosition).normalized;

                // Angle between our location and the hit's location
                float angleAdd = Vector2.Angle(direction1, direction2);

                if (C.D)
                {
                    Debug.Log("DIRECTION FROM DRAGGED OBJECT TO DISTANCE OBJECT: " + direction1 + " fromMouse: " + direction2 + " angleBetweenDirections: " + angleAdd);
                }
            }

            blockMove = true;
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (C.D)
        {
            Debug.Log("ANOTHER BRICK COLLISION EXIT");
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.name.Contains("Brick"))
        {
            if (dragObj != null)
            {
                // collidedObj holds the brick from the latest OnCollisionEnter2D, because stay
                // callbacks follow an enter.
                Vector3 direction1 = (dragObj.position - collidedObj.position).normalized;
                Vector3 direction2 = (Camera.main.WorldToScreenPoint(dragObj.position) - Input.mousePosition).normalized;
                if (C.D)
                {
                    Debug.Log("DIRECTION FROM DRAGGED OBJECT TO DISTANCE OBJECT: " + direction1 + " fromMouse: " + direction2 + " STAY");
                }
            }
            

            // Set again on every step of contact, so the block cannot lapse while the objects
            // touch.
            blockMove = true;
        }
    }
}

/*
 * Turns a one-finger swipe into a push on this object's Rigidbody. When a touch begins, its start
 * point is recorded in world space at depth 10, and moving marks a swipe. While the finger is
 * stationary or lifted, the vector from start to current point becomes a force. That force is
 * scaled by 500 and clamped per axis to maxForce. Only the clamped vertical part is applied, along
 * world Z.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class movecameramap : MonoBehaviour
{
    private Vector3 startSwipePosition;
    
    private Vector3 endSwipePosition;
    private Vector3 actualMousePos;
    
    private Vector3 direction;
    
    private bool swiped;
    
    private float forceToApply;
    private Vector3 final;

    private float length;
    /// <summary>
    /// Per-axis limit on the force before it is passed to AddForce.
    /// </summary>
    private float maxForce= 100f;   //to controll maximum force


    void Start () {
     
    }


    void Update () {
       
        
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began){
            final = Vector3.zero;
            length = 0;
            swiped = false;

            Vector2 touch = Input.GetTouch(0).position;
            // Both points are converted from the main camera at depth 10, so they lie on one plane
            // and their difference is a world distance.
            startSwipePosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 10));
        }
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved){
            Vector2 touch = Input.GetTouch(0).position;
            endSwipePosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 10));
            swiped = true;
        }
         if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Canceled){
             swiped = false;

         }
         if(Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Ended))
         {
           // swiped stays true until a new touch begins or the touch is canceled, so a finger held
           // still after moving applies this force every frame.
           if(swiped){
               //calculating direction of swipe
            
               Vector2 touch = Input.GetTouch(0).position;
               endSwipePosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 10));

                final = endSwipePosition - startSwipePosition;
               direction = final.normalized;
               length = final.magnitude;

              // Direction times length rebuilds the swipe vector, scaled by 500; a 0.1 unit upward
              // swipe gives y 50, while 0.3 gives 150 and is clamped to 100.
              Vector2 force = new Vector2(direction.x * length * 500f, direction.y * length * 500f);
 
               if(force.x>maxForce) force.x = maxForce;
               if(force.x<-maxForce) force.x = -maxForce;
               if(force.y>maxForce) force.y = maxForce;
               if(force.y<-maxForce) force.y = -maxForce;

               // Needs a Rigidbody on this object; the vertical swipe part pushes along Z and the
               // horizontal part is dropped.
               gameObject.GetComponent<Rigidbody>().AddForce( new Vector3(0, 0, force.y) );
           }
         }
   



}


}

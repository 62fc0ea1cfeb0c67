/*
 * Keyboard side-to-side motion: Update turns the A/D keys into a direction, and FixedUpdate
 * applies it as horizontal velocity.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float Speed;
    float movex;
    void Start()
    {
        // This overrides any Speed set in the inspector.
        Speed =5f;
        
    }

    // Update is called once per frame
    void Update()
    {
        // A is checked first, so holding both keys moves left.
        if(Input.GetKey(KeyCode.A))
                movex = -1;
        else if(Input.GetKey(KeyCode.D))
                movex = 1;
                else 
                movex = 0;
            
        
    }

    void FixedUpdate() {
        // Every branch writes movex*Speed and keeps the current vertical velocity. With no key
        // held, the body stops sideways but keeps falling or rising.
        if (Input.GetKey(KeyCode.A))
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(movex * Speed, GetComponent<Rigidbody2D>().velocity.y);
        }

        else if (Input.GetKey(KeyCode.D))
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(movex * Speed, GetComponent<Rigidbody2D>().velocity.y);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(movex * Speed, GetComponent<Rigidbody2D>().velocity.y);
        }
            
    }   
}

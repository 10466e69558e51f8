/*
 * Drives one player from its own input axes, chosen in Start by the object's name, with an aim
 * pointer, rolling, a double jump and a cooldown dash. Each frame it places the pointer, applies
 * rolling force, updates contact state, handles jump and dash, and destroys the player once it is
 * over 100 units from the origin.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    string playerColor;

    string xAxis; string RStickX; string RStickY; string jump; string dash; string triName;

    float jumpPower = 400;

    GameObject pointer;

    Rigidbody2D rigid;

    bool inAir; bool inAirDash; bool hasJumped; bool hasDashed;

    float timeStamp;
    float cooldown;

    void Start()
    {
        // The name picks the numbered input axes and the pointer object looked up by triName
        // below; any other name leaves them unset.
        switch (name)
        {
            case "Blue":
                xAxis = "Horizontal1"; RStickX = "RStickX1"; RStickY = "RStickY1"; jump = "Jump1"; dash = "Dash1"; triName = "Blue Triangle";
                break;
            case "Red":
                xAxis = "Horizontal2"; RStickX = "RStickX2"; RStickY = "RStickY2"; jump = "Jump2"; dash = "Dash2"; triName = "Red Triangle";
                break;
            case "Green":
                xAxis = "Horizontal3"; RStickX = "RStickX3"; RStickY = "RStickY3"; jump = "Jump3"; dash = "Dash3"; triName = "Green Triangle";
                break;
            case "Yellow":
                xAxis = "Horizontal4"; RStickX = "RStickX4"; RStickY = "RStickY4"; jump = "Jump4"; dash = "Dash4"; triName = "Yellow Triangle";
                break;
            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }

        rigid = gameObject.GetComponent<Rigidbody2D>();
        pointer = GameObject.Find(triName);
    }

    private void Update()
    {

        if (name == "Blue")//mouse
        {
            // Place the pointer on the player, turn its up axis toward the aim, then move it one
            // unit along that axis.
            pointer.transform.position = transform.position + new Vector3(0, 0, -1);
            pointer.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), GameObject.Find("Cursor").transform.position - transform.position);
            pointer.transform.Translate(Vector2.up, Space.Self);
        }
        else //controller
        {
            pointer.transform.position = transform.position + new Vector3(0, 0, -1);
            pointer.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), new Vector3(Input.GetAxis(RStickX), -Input.GetAxis(RStickY), -1).normalized);
            pointer.transform.Translate(Vector2.up, Space.Self);
        }

        // Input only spins and pushes while the spin stays under 500 degrees per second either
        // way.
        if (rigid.angularVelocity < 500 && rigid.angularVelocity > -500)
        {
            rigid.AddTorque(Input.GetAxis(xAxis) * Time.deltaTime * -500);
            rigid.AddForce(Vector2.left * Input.GetAxis(xAxis) * Time.deltaTime * -500);
        }

        if (rigid.IsTouchingLayers())
        {
            inAir = false; hasJumped = false; hasDashed = false;
            timeStamp = Time.time;
        }
        else
        {
            inAirDash = true;
            // Air state begins 0.3 s after losing contact, so a jump within that window does not
            // use up the air jump.
            if (timeStamp < Time.time - 0.3f) inAir = true;
        }

        if (Input.GetButtonDown(jump) && !hasJumped)
        {

            // Clearing vertical velocity first gives the same jump height whether the player is
            // rising or falling.
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            rigid.AddForce(Vector2.up * jumpPower);
            if (inAir) hasJumped = true;
        }

        if (Input.GetAxis(dash) > 0.3f && !hasDashed && cooldown < Time.time)
        {
            rigid.AddForce(2500 * (pointer.transform.position - transform.position).normalized);
            cooldown = Time.time + 1.5f;
            if (inAirDash) hasDashed = true;
        }
        // Drag is 5 only for the first 0.5 s after a dash: a dash at t=10 sets cooldown to 11.5,
        // so drag holds until 10.5 and the next dash waits until 11.5.
        if (cooldown - 1f > Time.time) rigid.drag = 5; else rigid.drag = 0;

        if (transform.position.magnitude > 100) Destroy(gameObject);



    }
}

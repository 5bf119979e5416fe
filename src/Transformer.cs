/*
 * Moves the robot body from on-screen input and drives its Animator. Update caches the current
 * base-layer state in nowPlay, which FixedUpdate and the button handlers test, so they see the
 * state as of the last frame. FixedUpdate turns the horizontal axis into yaw and the vertical axis
 * into forward motion, applied only while the run or jump state plays, and adds extra gravity. A V
 * of -1, which this class never assigns itself, halts movement and blocks attacks.
 */
using CnControls;
using System.Collections;
using UnityEngine;

public class Transformer : MonoBehaviour
{
    [SerializeField]  
    private float m_GravityMultiplier = 2f;
    [SerializeField]
    private Renderer spinner;
    private Animator anim;
    private Vector3 move;
    private float yPos;
    private bool buttonDown;
    private Rigidbody m_Rigidbody;
    private AnimatorStateInfo nowPlay;
    public float V { get; set; }
    public float m_JumpPower { get; set; }

    void Start ()
    {
        m_JumpPower = 30;
        anim =  GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }
    private void FixedUpdate()
    {
        float H = CnInputManager.GetAxis("Horizontal");
        H = Mathf.Clamp(H, -1, 1);
        if (V == -1)
        {
            anim.SetFloat("Fuel", 0);
            anim.SetFloat("Forward", 0);
            move = Vector3.zero;
        }
        else
        {
            move = Vector3.zero;
            if (anim.GetFloat("Fuel") < 0.5f)
            {
                anim.SetFloat("Fuel", 1);
            }
            if (!nowPlay.IsName("fuelFull"))
            {
                float hV = CnInputManager.GetAxis("Vertical");
                hV = Mathf.Clamp(hV, 0, 1);
                // Ceil makes forward input all-or-nothing: 0.3 becomes 1, and backward input was
                // already clamped to 0.
                hV = Mathf.Ceil(hV);
                V = hV;
                anim.SetFloat("Forward", V);
                move = V * Vector3.right;
                if (move.magnitude > 1f) move.Normalize();
                move = transform.InverseTransformDirection(move);
                move.x = -move.x;
            }
        }
        if (nowPlay.IsName("jump"))
        {
            // Horizontal speed scales with height above the takeoff point recorded in JumpPause,
            // reaching full speed one unit up.
            transform.position += move * Time.deltaTime  / 0.02f * Mathf.Clamp(Mathf.Abs(transform.position.y - yPos),0,1);
        }
        else
        {
            if(nowPlay.IsName("run"))
            transform.position += move * Time.deltaTime / 0.03f;
        }
        // At the default 0.02 s fixed step, full input turns 2 degrees per step, which is 100
        // degrees per second.
        transform.Rotate(new Vector3(0, H * Time.deltaTime / 0.01f, 0));
        // Adds gravity times (multiplier - 1) on top of the built-in gravity; with the default 2
        // that is one extra gravity's worth of force.
        Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
        m_Rigidbody.AddForce(extraGravityForce);
    }
    private void Update()
    {
        nowPlay = anim.GetCurrentAnimatorStateInfo(0);
        if (buttonDown && !nowPlay.IsName("jump"))
        {
            anim.SetTrigger("Jump");
            StartCoroutine(JumpPause());
            buttonDown = false;
        }
        if (nowPlay.IsName("idle") || nowPlay.IsName("brosok"))
        {
            if (!spinner.enabled)
                spinner.enabled = true;
        }
        else
        {
            if (spinner.enabled)
                spinner.enabled = false;
        }
    }


    public void JumpButtonDown()
    {
        if (!nowPlay.IsName("jump") && !nowPlay.IsName("fuelFull") && !nowPlay.IsName("fuelOver"))
            buttonDown = true;
    }
    public void ShootButtonDown()
    {
        if (nowPlay.IsName("idle") && V != -1)
            anim.SetTrigger("Attack");
    }
    public void TransformButtonDown()
    {
        if (nowPlay.IsName("idle") || nowPlay.IsName("run"))
        {
            if (!nowPlay.IsName("fuelFull") && !nowPlay.IsName("fuelOver"))
                anim.SetTrigger("Transform");
        }
    }
    public bool BrosokButtonDown()
    {
        if (nowPlay.IsName("idle") && V != -1)
        {
            anim.SetTrigger("Brosok");
            return true;
        }
        return false;
    }
    IEnumerator JumpPause()
    {
        // The upward velocity comes 0.9 s after the Jump trigger, and the height is recorded just
        // before liftoff for the jump scaling in FixedUpdate.
        yield return new WaitForSeconds(0.9f);
        yPos = transform.position.y;
        m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower, m_Rigidbody.velocity.z);
    }
}

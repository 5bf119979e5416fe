/*
 * Controls one zombie: random wandering, chasing and striking the current opponent, and dying from
 * spinner or car hits. Start begins a chain of ZombieMove coroutines that turn and walk, and
 * FixedUpdate moves the body each step, switching to a chase once the opponent set by
 * GameController is within 50 units. Touching the robot or car drains the FuelBar. Because health
 * starts at 1, one hit kills: the zombie is untagged, the kill goes to GameController, and the
 * object is destroyed after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : MonoBehaviour
{
    private Transform opponent;
    private Animation anim;
    private Rigidbody m_Rigidbody;
    private float speed = 1.6f;
    private float health = 1;
    private bool hit;
    private bool attacking;
    private bool statusAttack = true;
    private Vector3 m_direction = Vector3.forward;

    public float V { get; set; }

    void Start ()
    {
        V = 0.5f;
        RandomZombieMoving();
        anim = GetComponent<Animation>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.centerOfMass = new Vector3(0,0.85f, -0.5f);
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }
    public void SetOpponent(Transform opp)
    {
        opponent = opp;
    }
    /// <summary>
    /// Passing true stops the chase and starts a new wander cycle, though FixedUpdate then keeps it
    /// facing world forward; passing false lets it chase again.
    /// </summary>
    public void SetStatusAttack(bool statusBool)
    {
        if (statusBool)
        {
            statusAttack = false;
            attacking = false;
            RandomZombieMoving();
        }
        else
        {
            statusAttack = true;
        }
    }
    private void RandomZombieMoving()
    {
        // Random.Range(0, 2) yields 0 or 1, giving -1 or +1 degrees of turn per step.
        float directionRot = -1 + 2 * (Random.Range(0, 2));
        // The turn lasts 45 to 180 steps of 0.05 s, so 45 to 180 degrees over 2.25 to 9 s,
        // followed by 5 to 9 s of straight walking.
        int timeRotation = Random.Range(45, 181);
        float timeForward = Random.Range(5, 10);
        StartCoroutine(ZombieMove(directionRot, timeRotation,timeForward));
    }
    private void FixedUpdate()
    {
        if (health > 0.1f)
        {
            if (statusAttack)
            {
                float distance = Vector3.Distance(transform.position, opponent.position);
                // attacking is cleared only by SetStatusAttack(true), so once in range the zombie
                // keeps chasing however far the opponent goes.
                if (distance < 50 && !attacking)
                {
                    attacking = true;
                    V = 2;
                    anim.Play("Run_2");
                }
                if (attacking)
                {
                    Vector3 opponentPos = opponent.position;
                    opponentPos.y = transform.position.y;
                    transform.LookAt(opponentPos);
                }
            }
            else
            {
                transform.LookAt(transform.position + Vector3.forward * 5);
            }
            V = Mathf.Clamp(V, 0, 2);

            if (health > 0.1f)
            {
                m_direction = Vector3.forward;
            }
            var move = V * m_direction;
            // Normalizing caps speed: a V of 2 moves 1 * 1.6 = 1.6 units per second, and the
            // wander V of 0.5 moves 0.8.
            if (move.magnitude > 1f) move.Normalize();
            move = transform.InverseTransformDirection(move);
            move.x = -move.x;
            Vector3 newPos = transform.position;
            newPos.y = Mathf.Clamp(newPos.y,0,42.2f);
            newPos += move * Time.deltaTime * speed;
            transform.position = newPos;
        }
       
    }
    IEnumerator ZombieMove(float direction, int timeRotation, float timeForward)
    {
        int i=0;
        do
        {
            i++;
            this.transform.Rotate(new Vector3(0, direction, 0));
            yield return new WaitForSeconds(0.05f);
        } while (i < timeRotation && !attacking);
        yield return new WaitForSeconds(timeForward);
        if (!attacking)
        {
            RandomZombieMoving();
        }
    }
    private void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.tag== "Spinner")
        {
            // Untagging the spinner means it cannot trigger another hit on this or any other
            // zombie.
            collider.gameObject.tag = "Untagged";
            this.transform.GetChild(3).localScale = new Vector3(2, 2, 2);
            GetShotSpinner(10);
        }
    }
    private void OnCollisionEnter(Collision coll)
    {
        string tag = coll.gameObject.tag;
        Debug.Log(tag);
        switch (tag)
        {
            case "Car":
                if (coll.impulse.magnitude > 400)
                {
                    Debug.Log(coll.impulse.magnitude);
                    GetShotCar(30);
                }
                break;
        }
    }
    private void OnTriggerStay(Collider collider)
    {
        if (!hit)
        {
            if (collider.gameObject.tag == "Transformer" || collider.gameObject.tag == "CarBody")
            {
                V = 0;
                Debug.Log("Udar");
                // Each strike takes 0.05 off the FuelBar, and hit blocks further strikes until
                // Pause clears it 3 s later.
                FindObjectOfType<FuelBar>().Value -= 0.05f;
                hit = true;
                anim.Play("Attack_1");
                StartCoroutine(Pause(3));
            }
        }
    }
    public void GetShotCar(float timeDelete)
    {
        Debug.Log("Shot");
        hit = true;
        health--;
        // This ends wandering and any pending Pause, so hit stays true and a shot zombie never
        // strikes again.
        StopAllCoroutines();
        // The first hit brings health from 1 to 0 and runs this block; later hits take it below
        // -0.1 and skip it, so death is handled once.
        if (-0.1f < health && health < 0.1f)
        {
            transform.GetChild(3).gameObject.SetActive(true);
            gameObject.tag = "Untagged";
                m_Rigidbody.constraints = RigidbodyConstraints.None;
            V = 0;
            anim.Stop();
            FindObjectOfType<GameController>().AddKilledZombie();
            Destroy(gameObject, timeDelete);
        }

    }
    public void GetShotSpinner(float timeDelete)
    {
        Debug.Log("Shot");
        hit = true;
        health--;
        StopAllCoroutines();
        if(-0.1f < health && health < 0.1f)
        {
            transform.GetChild(3).gameObject.SetActive(true);
            Destroy(gameObject.GetComponent<BoxCollider>());
            // Destroy takes effect at the end of the frame, so GetComponents still lists both
            // colliders and index 1 is the second; at least two BoxColliders are needed.
            Destroy(gameObject.GetComponents<BoxCollider>()[1]);
            gameObject.tag = "Untagged";
            V = 0;
            anim.Play("Dead_2_Falling_Back");
            FindObjectOfType<GameController>().AddKilledZombie();
            StartCoroutine(DeathPause());
            Destroy(gameObject, timeDelete);
        }
    }
    IEnumerator Pause(float t)
    {
        yield return new WaitForSeconds(t);
        V = 1;
        anim.Play("Run_2");
        hit = false;
    }
    IEnumerator DeathPause()
    {
        yield return new WaitForSeconds(0.6f);
            FindObjectOfType<FireControl>().CamComeBack();
    }
}

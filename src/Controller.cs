/*
 * Moves and animates the locally owned character from a virtual joystick and Player's Running
 * flag, times footstep sounds, and handles ground checks and jumping. Start caches components and
 * the run footstep interval on the owning client only. Each FixedUpdate translates the transform
 * and sets bools on two animators (anim on this object, selfAnim from Player). It also refreshes
 * the grounded flag that PlayerJump relies on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : Photon.MonoBehaviour
{
	Transform myTransform;
    public Player p;
	Rigidbody myRigidbody;
	Animator anim;
    Animator selfAnim;
    UI ui;
	bool isGrounded;
    public AudioSource a;
    public AudioClip[] Sounds;
    private int tauntHash1 = Animator.StringToHash("Taunt1");
    private int jumpHash = Animator.StringToHash("Jumping");
    Slider slider;

    public string moveJoystickName = "Movement";

    public float Speed = 0.1f;
    public float RunSpeed;
    public float Rate;
    public float RunRate;
    float nextFootstepTime;

    void Start()
	{
        if (photonView.isMine)
        {
            myTransform = GetComponent<Transform>();
            myRigidbody = GetComponent<Rigidbody>();
            ui = p.ui;
            slider = ui.slider;
            slider.onValueChanged.AddListener(p.OnSliderChange);
            anim = GetComponent<Animator>();
            selfAnim = p.selfAnim;
            myRigidbody.useGravity = true;
            // Running footsteps come 0.1 s closer together than walking ones; for example, Rate
            // 0.5 gives RunRate 0.4.
            RunRate = Rate - 0.1f;
        }
    }

    void FixedUpdate()
    {

        Vector2 v = UltimateJoystick.GetPosition(moveJoystickName);

        // The dominant axis picks the speed factor. For v = (0.3, -0.8) the y axis wins, so vp
        // becomes (0.3, 0, -0.8) × Speed × 0.8, which is (0.024, 0, -0.064) at Speed 0.1, and
        // BWalking is set.
        if(v != Vector2.zero)
        {
            Vector3 vp = new Vector3(v.x, 0, v.y);
            Vector2 v2 = new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
            FootstepRate();
            if (v2.y > v2.x)
            {
                vp *= Speed * v2.y;
                if (v.y > 0)
                {
                    anim.SetBool("Walking", false);
                    anim.SetBool("BWalking", false);
                    anim.SetBool("Idle", true);
                }
                else
                {
                    anim.SetBool("Walking", false);
                    anim.SetBool("BWalking", true);
                    anim.SetBool("Idle", false);
                }

            }
            else
            {
                vp *= Speed * v2.x;
                anim.SetBool("Walking", false);
                anim.SetBool("BWalking", false);
                anim.SetBool("Idle", true);
            }
            // Translate works in local space, so joystick y moves the character along its own
            // facing.
            myTransform.Translate(vp);
            selfAnim.SetBool("Idle", false);
            selfAnim.SetBool("Walk", true);
        }
        else // default
        {
            anim.SetBool("Idle", false);
            anim.SetBool("Walking", true);
            anim.SetBool("BWalking", false);
            selfAnim.SetBool("Idle", true);
            selfAnim.SetBool("Walk", false);
        }

        // Running adds a forward step of RunSpeed on top of any joystick move and overrides the
        // walk bools. FootstepRate may then run twice in one step, but its timer lets only one
        // sound through.
        if (p.Running)
        {
            anim.SetBool("Running", true);
            anim.SetBool("Walking", false);
            anim.SetBool("BWalking", false);
            anim.SetBool("Idle", false);
            selfAnim.SetBool("Walk", true);
            selfAnim.SetBool("Idle", false);
            myTransform.Translate(new Vector3(0, 0, RunSpeed));
            FootstepRate();

        }else
        {
            anim.SetBool("Running", false);
        }

        PlayerJumpCheck();
    }

    void PlayerJumpCheck()
    {

        var distance = 1.1f;
        // The character counts as grounded when something lies within 1.1 units straight below the
        // transform's position.
        if (Physics.Raycast(myTransform.position, Vector3.down, distance))
        {

            if (isGrounded == false)
            {
                isGrounded = true;
            }
        }
        else
            isGrounded = false;
    }



    public void PlayerJump()
    {
        if (isGrounded)
        {
            photonView.RPC("PlayTriggerAnimation", PhotonTargets.Others, jumpHash); // anim
            selfAnim.SetTrigger("Jump"); // anim
            // Setting velocity replaces any horizontal rigidbody velocity with a straight 7 units
            // per second upward.
            myRigidbody.velocity = new Vector3(0, 7, 0);
        }
    }

    public void Footstep()
    {
        a.pitch = Random.Range(0.5f, 1.0f);
        // Random.Range with ints excludes the upper bound, so any clip index can come up; Sounds
        // must not be empty.
        a.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
    }

    void FootstepRate()
    {

        if (photonView.isMine)
        {
            if (!p.Running)
            {
                // After a pause longer than the interval, the marker is pulled to just before now,
                // so the next test passes and the step sounds at once. For example, with Rate 0.5
                // and the last step at t=1.0, next is 1.5: nothing plays at 1.2, and a step plays
                // on the first call after 1.5.
                if (Time.time - Rate > nextFootstepTime)
                {
                    nextFootstepTime = Time.time - Time.deltaTime;
                }
                if (Time.time > nextFootstepTime)
                {
                    Footstep();
                    nextFootstepTime = Time.time + Rate;
                }
            }else
            {
                if (Time.time - RunRate > nextFootstepTime)
                {
                    nextFootstepTime = Time.time - Time.deltaTime;
                }
                if(Time.time > nextFootstepTime)
                {
                    Footstep();
                    nextFootstepTime = Time.time + RunRate;
                }
            }
        }
    }
}

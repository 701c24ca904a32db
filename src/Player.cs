/*
 * Runs one networked fighter in a Photon room. Only the owning client sets itself up: it links the
 * UI buttons to attack, block and special actions, and it tracks health on a bar. Hits, deaths and
 * kill scores travel through RPCs and player custom properties. Start reads the chosen character,
 * then InitializeComponents sets up the owner's copy and ends with CheckPWRUPS, so room power-ups
 * override the base stats. Fire raycasts from the camera and sends RecieveDamage to the target,
 * which calls Die at zero health. Specials are timed coroutines that raise counters on other
 * players, and OnPhotonPlayerPropertiesChanged turns those counters into local effects.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
  
public class Player : Photon.MonoBehaviour {
    private Controller controller;
    private RotateCamera rc;
    private Animator anim;
    private RoomManager rm;
    /// <summary>
    /// Switches between 1 and 2, so consecutive Fire calls alternate the right and left hit
    /// triggers on selfAnim.
    /// </summary>
    private int lastindex = 1;
    /// <summary>
    /// Trigger hashes are computed once and sent through PlayTriggerAnimation RPCs as ints instead
    /// of names.
    /// </summary>
    private int punchHash = Animator.StringToHash("Punching");
    private int hitHash = Animator.StringToHash("Hit");
    private int blockHitHash = Animator.StringToHash("BlockHit");
    private int tauntHash = Animator.StringToHash("Special");
    private NoiseAndScratches noise;
    /// <summary>
    /// Filled in Awake on the owner only. During a taunt these components are turned off and their
    /// objects turned on, and the components are turned back on when it ends.
    /// </summary>
    public DontShow[] DontShows;
    private Vector3 BaseScale;
    /// <summary>
    /// Twice the spawn scale, the target of the Grow special.
    /// </summary>
    private Vector3 BigScale;
    /// <summary>
    /// While Taunting is set, incoming damage is ignored. The Has...Special flags tell Die whether
    /// it must undo the counters that the matching special added to other players.
    /// </summary>
    private bool Taunting, HasSlenderSpecial, HasShadowSpecial, HasSonicSpecial;
    public Animator selfAnim;
    public GameObject cam, tauntCam;
    public int Defense;
    /// <summary>
    /// fireRate is the minimum number of seconds between two attacks.
    /// </summary>
    public float health, damage, fireRate;
    public float tauntTime;
    private float nextFireTime, NXT;
    [HideInInspector]
    public UI ui;
    [HideInInspector]
    public bool Attacking, Blocking, Running;
    /// <summary>
    /// Base movement speeds copied from Controller at setup, used to restore speed after the Sonic
    /// effects.
    /// </summary>
    private float speed, runSpeed;
    /// <summary>
    /// Kills since this object spawned. Die destroys the object, and setup resets it to zero.
    /// </summary>
    private int killStreak = 0;
    private string character;

    public AudioSource Special;
    public AudioClip SpecialSound, SwingSound, AttackSound;

    [HideInInspector]
    public BarScript bar;
    [HideInInspector]
    public float maxVal;
    [HideInInspector]
    public float currentVal;
    
    private void Awake() {
        // Only the owner collects the hidden parts and the noise effect, because only the owner
        // runs taunt and reacts to the Slender counter.
        if (photonView.isMine) {
            DontShows = GetComponentsInChildren<DontShow>();

            if (noise == null) {
                noise = cam.GetComponent<NoiseAndScratches>();
            }
        }
    }

    //Turns everything that we dont need on for the player.
    private void Start() {
        // Read before InitializeComponents because the power-up switch, the spawn particle prefab
        // and the special all depend on this string.
        character = ZPlayerPrefs.GetString("Character");
        InitializeComponents();
    }

    private void InitializeComponents() {
        // Remote copies skip all of this, so their camera and controls stay off and they only
        // respond to RPCs.
        if (photonView.isMine) {
            ui = FindObjectOfType<UI>(); //Finds the UI script
            controller = GetComponent<Controller>();
            rc = GetComponent<RotateCamera>();
            anim = GetComponent<Animator>();
            rm = FindObjectOfType<RoomManager>();
            // BaseScale is captured here, before any special can change the scale.
            BaseScale = transform.localScale;
            BigScale = BaseScale * 2;
            health = 100; //Base Health for all Characters
            killStreak = 0;
            runSpeed = controller.RunSpeed;
            speed = controller.Speed;
            cam.SetActive(true);
            controller.enabled = true;
            rc.enabled = true;
            ui.player = this;
            ui.AttackButton.interactable = true;
            // Expects the local player to already carry a Kills custom property.
            ui.ScoreText.text = PhotonNetwork.player.customProperties["Kills"].ToString();
            // A saved sensitivity of 0 is treated as unset and replaced with 7. This also covers a
            // first run, where GetFloat returns 0.
            if (PlayerPrefs.GetFloat("Sensitivity") == 0) {
                PlayerPrefs.SetFloat("Sensitivity", 7);
            }
            bar = ui.bar;
            ui.redScreen.CrossFadeAlpha(0, 0.01f, false);
            // Both values are set before Initialize, so the bar starts full at 100 of 100.
            currentVal = health;
            maxVal = health;
            Initialize();
            
            ui.AttackButton.onClick.AddListener(() => { FireRate(); }); //Attacking on Click
            ui.BlockButton.onClick.AddListener(() => { Block(); }); //Blocking on Click
            ui.SpecialButton.onClick.AddListener(() => { Taunt(); }); //Taunt on click
            ui.slider.onValueChanged.AddListener(OnSliderChange);//Register the slider onChange method to the slider
            // The special button stays hidden until AddScoreText reveals it on a multiple of three
            // kills.
            ui.SpecialButton.transform.parent.gameObject.SetActive(false);
            ui.JeffSpecialScreen.SetActive(false);
            ui.RunBttn.gameObject.SetActive(true);
            rc.RotationSpeed = PlayerPrefs.GetFloat("Sensitivity");
            ui.slider.value = PlayerPrefs.GetFloat("Sensitivity");
            // The prefab name is the character plus a suffix, for example "Jeff" gives
            // "JeffSpawnParticles", and it is instantiated for all clients.
            PhotonNetwork.Instantiate(character + "SpawnParticles", transform.position,transform.rotation,0);

            // Runs last, so power-ups replace the base health of 100 and the bar values already
            // set.
            CheckPWRUPS();
        }
    }

    /// <summary>
    /// Applies the room power-up flags from RoomManager. DEF sets a Defense value per character,
    /// DMG sets damage to 80, and HEALTH raises health and the bar maximum to 150. A character
    /// missing from the switch keeps its Inspector Defense.
    /// </summary>
    private void CheckPWRUPS() {
        if (rm.hasDEF) {
            switch (character) {
                case "Jeff":
                    Defense = 3;
                    break;
                case "Slender":
                    Defense = 6;
                    break;
                case "Knuckles.EXE":
                    Defense = 5;
                    break;
                case "Sonic.EXE":
                    Defense = 9;
                    break;
                case "Vincent":
                    Defense = 5;
                    break;
                case "Shadow.EXE":
                    Defense = 6;
                    break;
            }
        }
        if (rm.hasDMG) {
            damage = 80;
        }
        if (rm.hasHEALTH) {
            health = 150;
            currentVal = health;
            maxVal = health;
            Initialize();
        }
    }

    /// <summary>
    /// Toggles on each press. While blocking, the attack button and movement are disabled, and
    /// releasing the block turns them back on.
    /// </summary>
    private void Block() {
        Blocking = !Blocking;
        if (Blocking) {
            selfAnim.SetBool("Idle", false);
            selfAnim.SetBool("Blocking", true);
            anim.SetBool("Idle", false);
            anim.SetBool("Blocking", true);
            ui.AttackButton.interactable = false;
            controller.enabled = false;
        } else {
            selfAnim.SetBool("Blocking", false);
            anim.SetBool("Blocking", false);
            ui.AttackButton.interactable = true;
            controller.enabled = true;
        }
    }

    private void Update() {
        // Sends 100 damage, credited to the local player, to this view on every client. Only the
        // owner's copy applies it, because RecieveDamage checks isMine.
        if (Input.GetKeyDown(KeyCode.Space)) {
            photonView.RPC("RecieveDamage", PhotonTargets.All, new object[] { 100f, PhotonNetwork.player });
        }
    }

    /// <summary>
    /// If the last attack is more than one fireRate old, nextFireTime is pulled to just before now
    /// so this press fires, and firing then sets it to now plus fireRate. Example: with fireRate
    /// 0.5, an attack at 10.0 sets 10.5; a press at 10.3 is ignored and one at 10.6 fires.
    /// </summary>
    private void FireRate() {
        if (photonView.isMine) {
            if ((Time.time - fireRate) > nextFireTime) {
                nextFireTime = Time.time - Time.deltaTime;
            }
            if (Time.time > nextFireTime) {
                Fire(); //Fires
                nextFireTime = Time.time + fireRate; //Sets the current time + fire rate time.
            }
        }
    }
    private void Fire() {
        RaycastHit hit;
        // Only the direction matters here, because the raycast's reach is the separate 7-unit
        // maximum distance.
        Vector3 forw = cam.transform.TransformDirection(new Vector3(0, 0, 7));
        // The punch animation plays on all clients even when the ray hits nothing.
        photonView.RPC("PlayTriggerAnimation", PhotonTargets.All, new object[] { punchHash });
        if (Physics.Raycast(cam.transform.position, forw, out hit, 7) && hit.transform.tag == "Player") {
            // A buffered RPC on the hit object's view, carrying this client's player as the
            // attacker, so the victim's owner applies the damage and can credit the kill in Die.
            hit.transform.GetComponent<PhotonView>().RPC("RecieveDamage", PhotonTargets.AllBuffered, new object[] { damage, PhotonNetwork.player });
        }
        if (lastindex == 1) {
            selfAnim.SetTrigger("HittingRight");
            lastindex = 2;
        } else {
            selfAnim.SetTrigger("HittingLeft");
            lastindex = 1;
        }
        // Sound id 2 selects SwingSound in PlaySound, at a random volume from 0.5 to 1.
        photonView.RPC("PlaySound", PhotonTargets.All, new object[] { 2f, Random.Range(.5f, 1) });
    }

    /// <summary>
    /// On the owner, enables the component that matches the name and has it send its saved color.
    /// Names not in the switch enable nothing.
    /// </summary>
    public void EquipItem(string characterName) {
        if (photonView.isMine) {
            switch (characterName) {
                case "Slender":
                    GetComponent<Slender>().enabled = true;
                    GetComponent<Slender>().SendSavedColor();
                    break;
                case "Jeff":
                    GetComponent<Jeff>().enabled = true;
                    GetComponent<Jeff>().SendSavedColor();
                    break;
                case "Vincent":
                    GetComponent<Vincent>().enabled = true;
                    GetComponent<Vincent>().SendSavedColor();
                    break;
                case "Sonic.EXE":
                    GetComponent<Sonic>().enabled = true;
                    GetComponent<Sonic>().SendSavedColor();
                    break;
            }
        }
    }

    /// <summary>
    /// Arrives on every client, but only the owner's copy changes health, and never during a taunt.
    /// The suspect is the attacker, checked for an active special and credited if the hit kills.
    /// </summary>
    [PunRPC]
    private void RecieveDamage(float dmg, PhotonPlayer suspect) {
        if (photonView.isMine && !Taunting) {
            if (health > 0) {
                if (Blocking) {
                    // A block absorbs the hit only when the attacker has no Special property.
                    // Against an active special, a blocked hit is reduced by Defense exactly like
                    // an unblocked one.
                    if (suspect.customProperties.ContainsKey("Special")) {
                        // Each Defense level from 2 to 9 subtracts Defense minus 1 from the
                        // damage. With Defense 5, a 15-damage hit removes 11 health, and an
                        // 80-damage hit removes 76.
                        switch (Defense) {
                            case 2:
                                health -= dmg - 1;
                                break;
                            case 3:
                                health -= dmg - 2;
                                break;
                            case 4:
                                health -= dmg - 3;
                                break;
                            case 5:
                                health -= dmg - 4;
                                break;
                            case 6:
                                health -= dmg - 5;
                                break;
                            case 7:
                                health -= dmg - 6;
                                break;
                            case 8:
                                health -= dmg - 7;
                                break;
                            case 9:
                                health -= dmg - 8;
                                break;
                        }
                        // CurrentVal clamps to the range from 0 to MaxVal before updating the bar,
                        // while health itself may go below zero.
                        CurrentVal = health;
                        ui.Fade(); //Does the red fade
                        photonView.RPC("PlayTriggerAnimation", PhotonTargets.All, new object[] { hitHash }); //Changes Animation for the player
                    } else {
                        // An ordinary blocked hit costs exactly 1 health, whatever the damage.
                        health--;
                        CurrentVal--;
                        ui.Fade(); //Does the red fade
                        photonView.RPC("PlayTriggerAnimation", PhotonTargets.All, new object[] { blockHitHash }); //Changes Animation for the player
                    }
                } else {
                    switch (Defense) { 
                        case 2:
                            health -= dmg - 1;
                            break;
                        case 3:
                            health -= dmg - 2;
                            break;
                        case 4:
                            health -= dmg - 3;
                            break;
                        case 5:
                            health -= dmg - 4;
                            break;
                        case 6:
                            health -= dmg - 5;
                            break;
                        case 7:
                            health -= dmg - 6;
                            break;
                        case 8:
                            health -= dmg - 7;
                            break;
                        case 9:
                            health -= dmg - 8;
                            break;
                    }
                    CurrentVal = health;
                    ui.Fade(); //Does the red fade
                    photonView.RPC("PlayTriggerAnimation", PhotonTargets.All, new object[] { hitHash }); //Changes Animation for the player
                    // Sound id 1 plays AttackSound on every client.
                    photonView.RPC("PlaySound", PhotonTargets.All, new object[] { 1f, Random.Range(.5f,1) });
                }
                // The screens are hidden after Die returns, even though Die has already asked for
                // this object's network destruction.
                if (health <= 0) {
                    Die(suspect);
                    rm.Joystick.SetActive(false);
                    ui.RegularScreen.SetActive(false);
                    ui.PauseScreen.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs on every client, so all copies of this player play the same trigger.
    /// </summary>
    [PunRPC]
    private void PlayTriggerAnimation(int hash) {
        GetComponent<Animator>().SetTrigger(hash);
    }

    /// <summary>
    /// Sent by the victim's Die to the killer's client only. It raises the streak, shows the score
    /// from the Kills property, restarts KillPoint by toggling it off and on, and adds to a
    /// per-character kill count in ZPlayerPrefs.
    /// </summary>
    [PunRPC]
    private void AddScoreText() {
        killStreak += 1;
        ui.ScoreText.text = PhotonNetwork.player.customProperties["Kills"].ToString();
        ui.KillPoint.SetActive(false);
        ui.KillPoint.SetActive(true);
        int kills = ZPlayerPrefs.GetInt(character + "Kills");
        ZPlayerPrefs.SetInt(character + "Kills", kills + 1);
        // Streaks of 3, 6, 9 and so on reveal the special button again.
        if (killStreak % 3 == 0) {
            ui.SpecialButton.transform.parent.gameObject.SetActive(true); //Each third kill of one life earns the special
        }
    }

    [PunRPC]
    private void PlaySpecial() {
        Special.gameObject.SetActive(true);
        Special.PlayOneShot(SpecialSound);
    }

    /// <summary>
    /// Sound 1 selects AttackSound and any other value selects SwingSound. The volume is set on the
    /// shared AudioSource before playing.
    /// </summary>
    [PunRPC]
    private void PlaySound(float sound,float volume) {
        GetComponent<AudioSource>().volume = volume;
        if (sound == 1) {
            GetComponent<AudioSource>().PlayOneShot(AttackSound);
        } else {
            GetComponent<AudioSource>().PlayOneShot(SwingSound);
        }
    }

    /// <summary>
    /// Runs on the victim's owner. It adds a death, adds a kill to the killer unless the death was
    /// self-inflicted, and notifies the killer's object. It then undoes any special counters still
    /// active, clears Special, spawns a corpse and destroys this object.
    /// </summary>
    public void Die(PhotonPlayer killer) {
        //Add 1 to own death count and to the killer's kills
        int killerID = killer.ID;
        // The cast expects Deaths to already exist on the local player as an int.
        int deaths = (int)PhotonNetwork.player.customProperties["Deaths"];
        deaths += 1;
        Hashtable customProps = new Hashtable { { "Deaths", deaths } };
        PhotonNetwork.player.SetCustomProperties(customProps);
        // A self-kill, such as the Space key damage, awards no kill.
        if (killer != PhotonNetwork.player) {
            int kills = (int)killer.customProperties["Kills"];
            kills += 1;
            customProps = new Hashtable { { "Kills", kills } };
            killer.SetCustomProperties(customProps);
            // Searches every PhotonView for the killer's Player object and sends AddScoreText only
            // to the killer.
            foreach (PhotonView view in FindObjectsOfType<PhotonView>()) {
                if (view.ownerId == killerID && view.GetComponent<Player>() != null) {
                    view.RPC("AddScoreText", PhotonPlayer.Find(killerID));
                }
            }
        }
        if (ui.KillPoint.activeInHierarchy) {
            ui.KillPoint.SetActive(false);
        }
        // A special that is still running stops when this object is destroyed, so the counters it
        // added to others are removed here instead.
        if (HasSlenderSpecial) {
            foreach (var item in PhotonNetwork.playerList) {
                if (item != PhotonNetwork.player) {
                    int slender = (int)item.customProperties["SlenderSpecial"];
                    slender -= 1;
                    customProps = new Hashtable { { "SlenderSpecial", slender } };
                    item.SetCustomProperties(customProps);
                }
            }
        }
        if (HasShadowSpecial) {
            foreach (var item in PhotonNetwork.playerList) {
                if (item != PhotonNetwork.player) {
                    int shadow = (int)item.customProperties["ShadowSpecial"];
                    shadow -= 1;
                    customProps = new Hashtable { { "ShadowSpecial", shadow } };
                    item.SetCustomProperties(customProps);
                }
            }
        }
        if (HasSonicSpecial) {
            foreach (var item in PhotonNetwork.playerList) {
                if (item != PhotonNetwork.player) {
                    int sonic = (int)item.customProperties["SonicSpecial"];
                    sonic -= 1;
                    customProps = new Hashtable { { "SonicSpecial", sonic } };
                    item.SetCustomProperties(customProps);
                }
            }
        }
        // In Photon custom properties, setting a key to null removes it.
        if (PhotonNetwork.player.customProperties.ContainsKey("Special")) {
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
        }

        //Disable Scripts and Activate Dead Character Script on spawned character
        var body = PhotonNetwork.Instantiate("DEAD" + character, transform.position, transform.rotation, 0);
        // The corpse prefab is "DEAD" plus the character. On the owner it gets the matching
        // character component enabled with the saved color, as EquipItem does for the live body.
        if (photonView.isMine) {
            switch (character) {
                case "Slender":
                    body.GetComponent<Slender>().enabled = true;
                    body.GetComponent<Slender>().SendSavedColor();
                    break;
                case "Jeff":
                    body.GetComponent<Jeff>().enabled = true;
                    body.GetComponent<Jeff>().SendSavedColor();
                    break;
                case "Vincent":
                    body.GetComponent<Vincent>().enabled = true;
                    body.GetComponent<Vincent>().SendSavedColor();
                    break;
                case "Sonic.EXE":
                    body.GetComponent<Sonic>().enabled = true;
                    body.GetComponent<Sonic>().SendSavedColor();
                    break;
            }
        }
        PhotonNetwork.Destroy(gameObject); //Destroys the player object
    }

    //Checks what character the player has and does special accordingly
    private void CheckCharacter() {
        // Vincent's special is sent as a buffered RPC to all clients, while the other characters
        // start local coroutines.
        switch (character) {
            case "Knuckles.EXE":
                StartCoroutine(Grow());
                break;
            case "Jeff":
                StartCoroutine(JeffSpecial());
                break;
            case "Slender":
                StartCoroutine(SlenderManSpecial());
                break;
            case "Vincent":
                photonView.RPC("VincentSpecial", PhotonTargets.AllBuffered);
                break;
            case "Shadow.EXE":
                StartCoroutine(ShadowSpecial());
                break;
            case "Sonic.EXE":
                StartCoroutine(SonicSpecial());
                break;
        }
    }

    /// <summary>
    /// The setter clamps to the range from 0 to MaxVal and pushes the result to the bar. For
    /// example, 150 with a MaxVal of 100 shows 100.
    /// </summary>
    public float CurrentVal {
        get {
            return currentVal;
        }
        set {
            currentVal = Mathf.Clamp(value, 0, MaxVal);
            bar.Value = currentVal;
        }
    }
    public float MaxVal {
        get {
            return maxVal;
        }
        set {
            maxVal = value;
            bar.MaxValue = maxVal;
        }
    }

    /// <summary>
    /// Reassigns the fields through their properties to update the bar. MaxVal goes first, so
    /// CurrentVal is clamped against the new maximum.
    /// </summary>
    public void Initialize() {
        MaxVal = maxVal;
        CurrentVal = currentVal;
    }

    //Changes the Rotate speed of the camera
    public void OnSliderChange(float val) {
        // Reads the slider directly and saves the value, which the next setup loads as the
        // rotation speed.
        rc.RotationSpeed = ui.slider.value;
        PlayerPrefs.SetFloat("Sensitivity", ui.slider.value);
    }



    /// <summary>
    /// The coroutine runs up to its first wait before Special is set. Until a special coroutine or
    /// Die clears it, Special makes this player's hits ignore plain blocking.
    /// </summary>
    private void Taunt() {
        StartCoroutine(taunt());
        Hashtable customProps = new Hashtable { { "Special", 1 } };
        PhotonNetwork.player.SetCustomProperties(customProps);
    }
    /// <summary>
    /// Switches to the taunt camera, hides the controls and sets Taunting, so hits are ignored for
    /// tauntTime seconds. It then restores the normal camera and screens.
    /// </summary>
    IEnumerator taunt() {
        ui.SpecialButton.transform.parent.gameObject.SetActive(false);
        cam.SetActive(false);
        photonView.RPC("PlaySpecial", PhotonTargets.All);
        tauntCam.SetActive(true);
        CheckCharacter(); //Checks the character and does the special animation for that character
        ui.RegularScreen.SetActive(false);
        ui.JoystickScreen.SetActive(false);
        Taunting = true;
        photonView.RPC("PlayTriggerAnimation", PhotonTargets.All, new object[] { tauntHash });
        // For the taunt camera, the DontShow components are disabled and their objects made
        // visible.
        foreach (var item in DontShows) {
            item.enabled = false;
            item.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(tauntTime); //Waits for the taunt time
        cam.SetActive(true);
        tauntCam.SetActive(false);
        ui.RegularScreen.SetActive(true);
        // Clears any red hit flash that was showing before the taunt.
        ui.redScreen.CrossFadeAlpha(0, 0.01f, false);
        ui.JoystickScreen.SetActive(true);
        Taunting = false;
        //Whats Hidden now shows
        foreach (var item in DontShows) {
            // The objects stay active, and only the components are turned back on.
            item.enabled = true;
        }
    }
    //Knuckles
    private IEnumerator Grow() {
        // Hides the run button, sets damage to 50 and lerps the scale toward BigScale each frame.
        // Lerp only approaches its target, so once x exceeds 83.99 the scale snaps to BigScale and
        // the loop exits.
        ui.RunBttn.gameObject.SetActive(false);
        damage = 50;
        while (transform.localScale.x < BigScale.x) {
            if (transform.localScale.x > 83.99f) {
                transform.localScale = BigScale;
            }
            transform.localScale = Vector3.Lerp(transform.localScale, BigScale, 1.2f * Time.deltaTime); //Changes Player Scale
            yield return null;
        }
        // Stays big for 15 seconds before Shrink reverses the growth.
        yield return new WaitForSeconds(15); //Waits 15 Seconds
        StartCoroutine(Shrink());
    }

    /// <summary>
    /// Lerps back toward BaseScale. Once x drops below 43, it snaps to BaseScale, shows running
    /// again, sets damage to 15 and clears Special, after which the loop condition fails.
    /// </summary>
    private IEnumerator Shrink() {
        while (transform.localScale != BaseScale) {
            if (transform.localScale.x < 43) {
                transform.localScale = BaseScale;
                StopCoroutine(Shrink());
                ui.RunBttn.gameObject.SetActive(true);
                damage = 15;
                PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
            }
            transform.localScale = Vector3.Lerp(transform.localScale, BaseScale, 1f * Time.deltaTime); //Changes Player Scale
            yield return null;
        }
    }

    //Jeff
    private IEnumerator JeffSpecial() {
        // On the owner, shows the special screen for 35 seconds and then clears Special.
        if (photonView.isMine) {
            ui.JeffSpecialScreen.SetActive(true);
            yield return new WaitForSeconds(35); //Waits 35 Seconds
            ui.JeffSpecialScreen.SetActive(false);
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
        }
    }

    /// <summary>
    /// Adds 1 to every other player's SlenderSpecial for 30 seconds, then subtracts it again.
    /// Counters let specials from several players overlap: two active specials give 2, and when one
    /// ends the count drops to 1, so the effect stays on.
    /// </summary>
    private IEnumerator SlenderManSpecial() {
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                // Every player must already hold SlenderSpecial as an int, or this cast fails.
                int slender = (int)item.customProperties["SlenderSpecial"];
                slender += 1;
                Hashtable customProps = new Hashtable { { "SlenderSpecial", slender } };
                item.SetCustomProperties(customProps);
            }
        }
        // Tells Die to undo these increments if this player dies during the wait.
        HasSlenderSpecial = true;
        yield return new WaitForSeconds(30);
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                int slender = (int)item.customProperties["SlenderSpecial"];
                slender -= 1;
                Hashtable customProps = new Hashtable { { "SlenderSpecial", slender } };
                item.SetCustomProperties(customProps);
            }
        }
        HasSlenderSpecial = false;
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
    }

    /// <summary>
    /// Uses the same counter scheme with ShadowSpecial, which inverts the touch input of the other
    /// players.
    /// </summary>
    private IEnumerator ShadowSpecial() {
        HasShadowSpecial = true;
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                int shadow = (int)item.customProperties["ShadowSpecial"];
                shadow += 1;
                Hashtable customProps = new Hashtable { { "ShadowSpecial", shadow } };
                item.SetCustomProperties(customProps);
            }
        }
        yield return new WaitForSeconds(30);
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                int shadow = (int)item.customProperties["ShadowSpecial"];
                shadow -= 1;
                Hashtable customProps = new Hashtable { { "ShadowSpecial", shadow } };
                item.SetCustomProperties(customProps);
            }
        }
        HasShadowSpecial = false;
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
    }

    /// <summary>
    /// Speeds this player up for 30 seconds, by 1.5 when walking and 1.3 when running, and raises
    /// the others' SonicSpecial, which halves their speed. Afterward it restores the saved base
    /// speeds, so a Speed of 6 becomes 9 and then returns to 6.
    /// </summary>
    private IEnumerator SonicSpecial() {
        HasSonicSpecial = true;
        controller.Speed *= 1.5f;
        controller.RunSpeed *= 1.3f;
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                int sonic = (int)item.customProperties["SonicSpecial"];
                sonic += 1;
                Hashtable customProps = new Hashtable { { "SonicSpecial", sonic } };
                item.SetCustomProperties(customProps);
            }
        }
        yield return new WaitForSeconds(30);
        controller.Speed = speed;
        controller.RunSpeed = runSpeed;
        foreach (var item in PhotonNetwork.playerList) {
            if (item != PhotonNetwork.player) {
                int sonic = (int)item.customProperties["SonicSpecial"];
                sonic -= 1;
                Hashtable customProps = new Hashtable { { "SonicSpecial", sonic } };
                item.SetCustomProperties(customProps);
            }
        }
        HasSonicSpecial = false;
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Special", null } });
    }

    /// <summary>
    /// Photon calls this on every Player instance whenever any player's properties change. Only
    /// changes to the local player are handled. props holds just the changed keys, while
    /// customProperties holds the current values.
    /// </summary>
    private void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
        Hashtable props = playerAndUpdatedProps[1] as Hashtable;

        if (player == PhotonNetwork.player) {
            //If Slender Man is playing
            if (props.ContainsKey("SlenderSpecial")) {
                // A count above zero means at least one Slender special is active against this
                // player, so the camera noise turns on.
                int i = (int)player.customProperties["SlenderSpecial"];
                if (photonView.isMine) {
                    if (i > 0) {
                        noise.enabled = true;
                    } else if (noise.enabled) {
                        noise.enabled = false;
                    }
                }            }
            if (props.ContainsKey("ShadowSpecial")) {
                int i = (int)player.customProperties["ShadowSpecial"];
                if (photonView.isMine) {
                    if (i > 0) {
                        // Touch look input stays inverted while any Shadow special counts above
                        // zero.
                        ui.TouchP.Invert = true;
                    } else {
                        ui.TouchP.Invert = false;
                    }
                }
            }
            if (props.ContainsKey("SonicSpecial") && photonView.isMine) {
                int i = (int)player.customProperties["SonicSpecial"];
                if (i > 0) {
                    // Halves the speeds from the saved base, so 6 becomes 3, and restores the base
                    // when the count returns to zero.
                    controller.Speed = speed / 2;
                    controller.RunSpeed = runSpeed / 2;
                } else {
                    controller.Speed = speed;
                    controller.RunSpeed = runSpeed;
                }
            }
        }
    }
    /// <summary>
    /// When the room gets an End key, the owner shows the standby camera and the end screen, sends
    /// End to RoomManager and removes its player object from the network.
    /// </summary>
    public void OnPhotonCustomRoomPropertiesChanged(Hashtable props) {
        if (props.ContainsKey("End")) {
            if (photonView.isMine) {
                rm.standbyCam.SetActive(true);
                ui.JoystickScreen.SetActive(false);
                ui.RegularScreen.SetActive(false);
                ui.EndScreen.SetActive(true);
                rm.SendMessage("End");
                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}

/*
 * Runs a crane game claw as a string state machine driven from Update: "out" opens the arms, "run"
 * steers by joystick, "run_down" lowers, "run_in" grips, "run_up" lifts and "run_base" carries to
 * the drop box before returning to "out". Awake spawns the prize set for the saved stage. Button
 * handlers MC_DOWN and MC_Lecer spend the "gold" value kept in PlayerPrefs and move the state
 * forward. The shared angle counter doll_rot1 and the Chk_Collision flags on each arm's Cube1 to
 * Cube3 decide every frame whether the arms close or open.
 */
using UnityEngine;

public class Scr_Doll_Mc : MonoBehaviour {

    public GameObject Main_Mc;
    public GameObject leser;
    public GameObject doll_mc1;
    public GameObject doll_mc2;
    public GameObject doll_mc3;
    /// <summary>
    /// Shared angle counter for all three arms. Closing lowers it and opening raises it. It starts
    /// at -40, which MC_OUT treats as fully closed.
    /// </summary>
    private float doll_rot1 = -40f;
    private Quaternion quz_doll_mc1;
    private float doll_rot2 = -40f;
    private Quaternion quz_doll_mc2;
    private float doll_rot3 = -40f;
    private Quaternion quz_doll_mc3;
    private Quaternion quzO_doll_mc1;
    private Quaternion quzO_doll_mc2;
    private Quaternion quzO_doll_mc3;
    /// <summary>
    /// Degrees the arms turn per frame while gripping. The steps are per frame, not scaled by
    /// deltaTime.
    /// </summary>
    public float mc_jun;
    public Animator anim_click;
    private Rigidbody rb;
    /// <summary>
    /// Current claw state. It is compared as a string, so a misspelt name silently matches no
    /// branch.
    /// </summary>
    private string MC_Status = "out";
    public float speed = 10f;
    private string map = string.Empty;

    void Awake()
    {
        if (PlayerPrefs.HasKey("map"))
        {
            map = PlayerPrefs.GetString("map");
        }
        else
        {
            map = "land1";
        }
        // Any stored map value other than land1 to land5 falls through to set_doll6.
        if (map == "land1")
        {
            Instantiate(Resources.Load("set_doll1"), Vector3.zero, Quaternion.identity);
        }
        else if (map == "land2")
        {
            Instantiate(Resources.Load("set_doll2"), Vector3.zero, Quaternion.identity);
        }
        else if (map == "land3")
        {
            Instantiate(Resources.Load("set_doll3"), Vector3.zero, Quaternion.identity);
        }
        else if (map == "land4")
        {
            Instantiate(Resources.Load("set_doll4"), Vector3.zero, Quaternion.identity);
        }
        else if (map == "land5")
        {
            Instantiate(Resources.Load("set_doll5"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            Instantiate(Resources.Load("set_doll6"), Vector3.zero, Quaternion.identity);
        }
        Main_Mc.transform.position = new Vector3(0f, 7f, 0f);
    }
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

        if (MC_Status == "out")
        {
            MC_OUT();
        }
        else if (MC_Status == "run")
        {
            MC_RUN();
        }
        else if (MC_Status == "run_down")
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 1f * Time.deltaTime, transform.position.z);
            // Once below 1.2 the claw stops descending. MC_UP is scheduled for 4 seconds later,
            // giving the arms that long to close.
            if (transform.position.y < 1.2f)
            {
                Invoke("MC_UP", 4f);
                MC_Status = "run_in";
            }
        }
        else if (MC_Status == "run_in")
        {
            MC_IN_HARD();
        }
        else if (MC_Status == "run_up")
        {
            MC_IN();
            transform.position = new Vector3(transform.position.x, transform.position.y + 1f * Time.deltaTime, transform.position.z);
            // The grip is re-evaluated every frame during the lift, so a prize that slips frees
            // its cubes and lets the arms close further.
            if (transform.position.y > 3f)
            {
                MC_Status = "run_base";
            }
        }
        else if (MC_Status == "run_base")
        {
            MC_IN();
            float step = 1f * Time.deltaTime;
            // The drop point is looked up by name every frame. It must exist in the scene or this
            // line throws.
            transform.position = Vector3.MoveTowards(transform.position, GameObject.Find("Point_Doll_BOx").transform.position, step);
            if (Vector3.Distance(transform.position, GameObject.Find("Point_Doll_BOx").transform.position) < 0.3f)
            {
                GameObject.Find ("ADS_Unity").transform.GetComponent<Scr_LoadAds> ().Show_Ads_popup ();
                // Returning to "out" reopens the arms, which releases the prize over the box.
                MC_Status = "out";
            }
        }
        // Runs in every state and keeps the claw inside the cabinet: x and z within ±2, y within
        // -0.9 to 8.
        rb.position = new Vector3(Mathf.Clamp(rb.position.x, -2f, 2f), Mathf.Clamp(rb.position.y, -0.9f, 8f), Mathf.Clamp(rb.position.z, -2f, 2f));
    }
    public void MC_OUT()
    {
        // Opens one degree per frame. From -40 it takes 40 frames to reach 0 and switch to "run".
        // If the counter is already at 3 or more, no rotation happens and the switch is immediate.
        if (doll_rot1 < 3f)
        {
            doll_mc1.transform.Rotate(new Vector3(0f, -1f, 0f));
            doll_mc2.transform.Rotate(new Vector3(0f, -1f, 0f));
            doll_mc3.transform.Rotate(new Vector3(0f, -1f, 0f));
            doll_rot1 += 1;
        }
        if (doll_rot1 >= 0f) MC_Status = "run";
    }
    /// <summary>
    /// Counts, for each cube level, how many of the three arms report no contact, giving 0 to 3 per
    /// level. With free space, the arms close by mc_jun. Otherwise they back off by half a step, so
    /// they settle against the prize. The arms stop once the counter reaches -39.
    /// </summary>
    public void MC_IN_HARD()
    {
        if (doll_rot1 > -39f)
        {
            int chk1 = 0;
            if (!doll_mc1.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk1 += 1;
            if (!doll_mc2.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk1 += 1;
            if (!doll_mc3.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk1 += 1;
            int chk2 = 0;
            if (!doll_mc1.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk2 += 1;
            if (!doll_mc2.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk2 += 1;
            if (!doll_mc3.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk2 += 1;

            int chk3 = 0;
            if (!doll_mc1.transform.Find("Cube3").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk3 += 1;
            if (!doll_mc2.transform.Find("Cube3").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk3 += 1;
            if (!doll_mc3.transform.Find("Cube3").GetComponent<Scr_Chk_Collision>().Chk_Collision) chk3 += 1;

            
                


                // For example, at doll_rot1 = -15 with all three Cube3 free (chk3 = 3), the first
                // test passes and the arms close. At -25 with chk1 = 3 but chk2 = 1, both tests
                // fail and the arms open by mc_jun/2.
                if ((doll_rot1 > -20f && chk3 > 2)||
                   (doll_rot1 > -10f && chk2 > 2)||
                   (doll_rot1 > -10f && chk2 > 1)||
                   (doll_rot1 > -5f && chk1 > 2))
                {
                    doll_rot1 -= mc_jun;
                    doll_mc1.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                    doll_mc2.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                    doll_mc3.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                }
                else if (chk1 > 2 && chk2 > 1 && chk3 > 1)
                {
                    doll_rot1 -= mc_jun;
                    doll_mc1.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                    doll_mc2.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                    doll_mc3.transform.Rotate(new Vector3(0f, mc_jun, 0f));
                }
                else
                {
                    doll_rot1 += mc_jun*0.5f;
                    doll_mc1.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
                    doll_mc2.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
                    doll_mc3.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
                }
            
            
            
        }
    }
    public void MC_IN()
    {
        if (doll_rot1 > -39f)
        {
            // The arms keep closing by half a step while the counter is above 0, or while any
            // single arm has both Cube1 and Cube2 free. Otherwise they ease open by half a step.
            if (doll_rot1 > 0f || (doll_mc1.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision == false && doll_mc1.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision == false) || (doll_mc2.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision == false && doll_mc2.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision == false) || (doll_mc3.transform.Find("Cube1").GetComponent<Scr_Chk_Collision>().Chk_Collision == false && doll_mc3.transform.Find("Cube2").GetComponent<Scr_Chk_Collision>().Chk_Collision == false))
            {
                doll_rot1 -= mc_jun*0.5f;
                doll_mc1.transform.Rotate(new Vector3(0f, mc_jun * 0.5f, 0f));
                doll_mc2.transform.Rotate(new Vector3(0f, mc_jun * 0.5f, 0f));
                doll_mc3.transform.Rotate(new Vector3(0f, mc_jun * 0.5f, 0f));
            }
            else
            {
                doll_rot1 += mc_jun*0.5f;
                doll_mc1.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
                doll_mc2.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
                doll_mc3.transform.Rotate(new Vector3(0f, -(mc_jun * 0.5f), 0f));
            }
        }
    }
    public void MC_RUN()
    {
        // Moves in the claw's local x/z plane only. Height is left to the descent and lift states.
        if (UltimateJoystick.GetJoystickState("Movement"))
        {
            transform.Translate(UltimateJoystick.GetHorizontalAxis("Movement") * speed * Time.deltaTime, 0f, UltimateJoystick.GetVerticalAxis("Movement") * speed * Time.deltaTime);
        }
    }
    public void MC_DOWN()
    {
        if (MC_Status == "run")
        {
            // Lowering needs more than 9 gold and costs 10. Below that the press is ignored and
            // the state stays "run".
            if (PlayerPrefs.GetFloat("gold") > 9)
            {
                PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") - 10f);
                GameObject.Find("Canvas").GetComponent<Scr_UI_Game>().UPdateGold();
                MC_Status = "run_down";
                // Lowering hides the beam that MC_Lecer turned on.
                leser.active = false;
            }
        }
        else if (MC_Status == "run_down")
        {
            // A second press during descent starts gripping at the current height. The IsInvoking
            // check stops a second pending MC_UP from being queued by repeated presses.
            MC_Status = "run_in";
            if (!IsInvoking("MC_UP"))
            {
                Invoke("MC_UP", 3f);
            }
        }
    }
    public void MC_UP()
    {
        // Fires from delayed Invoke calls. It only acts in "run_in", so a call arriving in any
        // other state does nothing.
        if (MC_Status == "run_in")
        {
            MC_Status = "run_up";
        }
    }
    public void MC_Lecer()
    {
        // Each call costs 1 gold even if the beam is already on. It only needs gold above 0.
        if (PlayerPrefs.GetFloat("gold") > 0 )
        {
            PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") - 1f);
            GameObject.Find("Canvas").GetComponent<Scr_UI_Game>().UPdateGold();

            leser.active = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        
        // Only logs the contact. Grip decisions come from the Scr_Chk_Collision flags, not from
        // this handler.
        Debug.Log("Cube2");
    }
}

/*
 * Runs the player ball in a hook-swinging level. Pressing attaches the ball to a chosen active
 * hook and redirects its velocity along the rope's tangent, and releasing frees it with a spin.
 * Each physics step logs position, rotation and the held hook point; on loss or finish the log is
 * scaled into whole numbers, serialized to JSON and sent through UrlController with the elapsed
 * time and a star percentage. When GameController flags a movie, the ball instead replays a logged
 * path with a kinematic body. Awake picks the skin, Start sets up the body and clones, and
 * ActiomOver, invoked half a second later, sets m_iseffect, which gates play and replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class Player : MonoBehaviour, PlayData
{
    /// <summary>
    /// Set in Awake, so the most recently woken Player replaces any earlier one; dettachingToHook
    /// and OverGame read it back.
    /// </summary>
    public static Player instance;

    /// <summary>
    /// Filled in Start with every object tagged "hook"; WinGame clears the AnchoredJoint2D body of
    /// each one.
    /// </summary>
    public GameObject[] hooks;

    /// <summary>
    /// Candidate hooks searched by AttachingToHook; when the list is empty a press attaches
    /// nothing.
    /// </summary>
    public List<AnchoredJoint2D> activeHooks;

    public PhysicsMaterial2D physicsMaterial;

    public Sprite activehookSprite;

    public Sprite deactivehookSprite;

    public Sprite playerBallSprite;

    public Sprite playerFinishLift;

    public Sprite playerFinishRight;

    /// <summary>
    /// JSON form of the scaled recording, built by OverGame and WinGame and saved by Update when R
    /// is released while C is held.
    /// </summary>
    public string actionRecString = string.Empty;

    /// <summary>
    /// Start points this at GameController's list, so clearing and adding here change that same
    /// list; in replay mode it is read from index 1 onward.
    /// </summary>
    public List<PlayerMovieData> actionTimeRec;

    /// <summary>
    /// Index passed with each replay download request; CreateUrlPlay increments it and stops once
    /// it passes 4.
    /// </summary>
    private int urlPlayNumber;

    /// <summary>
    /// One-based skin index used to build sprite names and, minus one, to index trailColor, so it
    /// must stay between 1 and 9.
    /// </summary>
    private int curSkin = 1;

    /// <summary>
    /// One colour per skin, indexed by curSkin - 1; Awake borrows the chosen entry to set an opaque
    /// trail start and a fully transparent trail end.
    /// </summary>
    private Color[] trailColor = new Color[]
    {
        new Color(250f / 255f, 43f / 255f, 45f / 255f),
        new Color(234f / 255f, 126f / 255f, 30f / 255f),
        new Color(247f / 255f, 190f / 255f, 10f / 255f),
        new Color(221f / 255f, 71f / 255f, 112f / 255f),
        new Color(56f / 255f, 188f / 255f, 156f / 255f),
        new Color(71f / 255f, 57f / 255f, 109f / 255f),
        new Color(174f / 255f, 40f / 255f, 47f / 255f),
        new Color(23f / 255f, 109f / 255f, 193f / 255f),
        new Color(147f / 255f, 211f / 255f, 30f / 255f)
    };

    private float angle;

    /// <summary>
    /// Set by the first press; after that, whenever the ball is not attached, its spin is held at
    /// 360 degrees per second or more.
    /// </summary>
    private bool m_isstart;

    /// <summary>
    /// Stays false until ActiomOver runs, and both update paths do nothing useful until then.
    /// </summary>
    private bool m_iseffect;

    /// <summary>
    /// Accumulated per frame in PlayGameUpdate during play, or per fixed step in replay, and passed
    /// to the canvas timer and to the result uploads.
    /// </summary>
    private float gameTime;

    public Vector3 startPos;

    public GameObject currentHook;

    /// <summary>
    /// Hook attached on the previous press; the extra spin boost in AttachingToHook is added only
    /// when the new hook differs from it.
    /// </summary>
    public GameObject OldCurrentHook;

    /// <summary>
    /// Holds a prefab reference until Start replaces it with the spawned instance, which ActiomOver
    /// then hides.
    /// </summary>
    public GameObject m_bolleffect;

    public Rigidbody2D rb2d;

    public GameObject overEffect;

    public int GetCurSkin()
    {
        return this.curSkin;
    }

    /// <summary>
    /// True while attached to a hook; PlayGameUpdate and FixedUpdate read currentHook only in that
    /// state.
    /// </summary>
    private bool isMoving;

    private bool gameOver;

    private LineRenderer line;

    private TrailRenderer trail;

    private float rotationSpeed;

    /// <summary>
    /// Next replay frame to apply; it starts at 1 because frame 0 of a recording is the start pose
    /// added in Start.
    /// </summary>
    private int movieTimeCur = 1;

    private SpriteRenderer playerSpriteRenderer;

    private Vector2 velocity;

    private Vector2 lastPos;

    private CanvasScript cScript;

    private GameObject m_camera;

    /// <summary>
    /// Count of Escape presses; it is never reset, so any second press quits.
    /// </summary>
    private int quitNum;

    private GameObject[] finishLine;

    private Transform nameObject;

    /// <summary>
    /// Frame being recorded this fixed step; FixedUpdate creates it and PlayGameUpdate writes the
    /// hook point into it while attached.
    /// </summary>
    private PlayerMovieData playerMovieData;

    /// <summary>
    /// Number of fixed steps left in the short pull toward the hook, set to 5 on attach and cleared
    /// on release.
    /// </summary>
    private float m_pull;

    /// <summary>
    /// Per-frame drift applied after the game ends; WinGame sets it to 0.05 units along the final
    /// velocity direction.
    /// </summary>
    private Vector3 overVelocity;

    private bool isVideo;

    /// <summary>
    /// Screen position at the press, moved forward each time a horizontal drag exceeds 150 pixels
    /// so that each further 150 pixels counts again.
    /// </summary>
    private Vector3 StartPoint = Vector3.zero;

    public bool GetIsPlay()
    {
        // Always returns true.
        return true;
    }

    private void Awake()
    {
        Player.instance = this;
        // The saved skin is used unless GameController.isMe is set, which picks a random skin from
        // 1 to Prefs.SkinNumber, because Random.Range excludes its upper bound.
        this.curSkin = Prefs.CurSkin;
        if (GameController.GetGameController().isMe)
        {
            this.curSkin = UnityEngine.Random.Range(0, Prefs.SkinNumber) + 1;
        }

        // Sprite names come from the skin number; skin 3, for example, gives "Ball3",
        // "character301" and "character303".
        SpriteAtlas spriteAtlas = Resources.Load<SpriteAtlas>("play");
        this.playerBallSprite = spriteAtlas.GetSprite(string.Format("Ball{0}", this.curSkin));
        this.playerFinishLift = spriteAtlas.GetSprite(string.Format("character{0}01", this.curSkin));
        this.playerFinishRight = spriteAtlas.GetSprite(string.Format("character{0}03", this.curSkin));
        this.trail = base.GetComponent<TrailRenderer>();
        // Color is a struct, so the array element's alpha is changed in place and then copied; the
        // element is left with alpha 0.
        this.trailColor[this.curSkin - 1].a = 1;
        this.trail.startColor = this.trailColor[this.curSkin - 1];
        this.trailColor[this.curSkin - 1].a = 0;
        this.trail.endColor = this.trailColor[this.curSkin - 1];
        this.overEffect.transform.Find("characterOver").GetComponent<SpriteRenderer>().sprite =
            this.playerBallSprite;
        // A child named "name" must exist, since Update moves it every frame.
        nameObject = transform.Find("name");
        string cresteScenceName = SceneManager.GetActiveScene().name;
        // Scene names containing "s", or numbers up to 100, return here; the short-circuit keeps
        // int.Parse away from "s" names, and any other name must parse as an integer.
        if (cresteScenceName.Contains("s") || int.Parse(cresteScenceName) <= 100)
        {
            return;
        }

        // Only numbered scenes above 100 ask for remote replays, keyed as 199 + RaceLevel (race
        // level 1 gives "200"); the reply arrives in CreateUrlPlay.
        UrlController.instance.LoadRaceReplay((199 + Prefs.RaceLevel).ToString(), urlPlayNumber, CreateUrlPlay);
    }

    private void CreateUrlPlay(string str)
    {
        // The counter rises before the check, so replies to requests 0 through 3 spawn clones and
        // chain the next request, and the reply to request 4 is ignored, giving at most four
        // clones.
        this.urlPlayNumber++;
        if (urlPlayNumber > 4)
            return;
        PlayerMovieDataList newDataList = UserData.GetManager().GetRecJsonFromUrl(str);
        // A null or empty replay ends the chain without spawning a clone or asking for another
        // one.
        if (newDataList != null && newDataList.d.Length > 0)
        {
            GameObject obj = UnityEngine.Object.Instantiate<GameObject>(
                Resources.Load<GameObject>("Prefab/PlayerClone"));
            obj.transform.position = transform.position;
            obj.transform.localScale = Vector3.one;
            obj.transform.Find("PlayerClone").GetComponent<PlayerClone>().actionTimeRec = newDataList.d;
            UrlController.instance.LoadRaceReplay((199 + Prefs.RaceLevel).ToString(), urlPlayNumber,
                CreateUrlPlay);
        }
    }

    /// <summary>
    /// Started only in recording mode; it waits 0.5 seconds, then spawns one clone numbered 1 for
    /// "s" scenes or scenes up to 100, or otherwise five clones numbered 1 to 5, half a second
    /// apart.
    /// </summary>
    private IEnumerator CreaPlauClone()
    {
        yield return new WaitForSeconds(0.5f);
        string cresteScenceName = SceneManager.GetActiveScene().name;
        if (cresteScenceName.Contains("s") || int.Parse(cresteScenceName) <= 100)
        {
            GameObject obj = UnityEngine.Object.Instantiate<GameObject>(
                Resources.Load<GameObject>("Prefab/PlayerClone"));
            obj.transform.position = transform.position;
            obj.transform.localScale = Vector3.one;
            obj.transform.Find("PlayerClone").GetComponent<PlayerClone>().number = 1;
            yield break;
        }

        for (int i = 1; i < 6; i++)
        {
            GameObject playerClone = UnityEngine.Object.Instantiate<GameObject>(
                Resources.Load<GameObject>("Prefab/PlayerClone"));
            playerClone.transform.position = transform.position;
            playerClone.transform.localScale = Vector3.one;
            playerClone.transform.Find("PlayerClone").GetComponent<PlayerClone>().number = i;
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void Start()
    {
        this.gameOver = false;
        this.rotationSpeed = 1000f;
        this.startPos = base.transform.position;
        this.line = base.GetComponent<LineRenderer>();
        this.rb2d = base.GetComponent<Rigidbody2D>();
        this.playerSpriteRenderer = base.GetComponent<SpriteRenderer>();
        this.playerSpriteRenderer.sprite = this.playerBallSprite;
        this.cScript = UnityEngine.Object.FindObjectOfType<CanvasScript>();
        this.hooks = GameObject.FindGameObjectsWithTag("hook");
        this.m_camera = base.transform.Find("Camera").gameObject;
        this.m_camera.transform.Find("shendan").GetComponent<SpriteRenderer>().sprite = this.playerFinishLift;
        // The body stays static and the ball invisible at scale zero until ActiomOver runs 0.5
        // seconds later, while the spawned effect shows in its place.
        this.rb2d.bodyType = RigidbodyType2D.Static;
        base.transform.localScale = Vector3.zero;
        this.m_bolleffect = UnityEngine.Object.Instantiate<GameObject>(this.m_bolleffect);
        this.m_bolleffect.transform.position = base.transform.position;
        this.m_bolleffect.transform.Find("man").GetComponent<SpriteRenderer>().sprite = this.playerFinishLift;
        this.m_bolleffect.transform.Find("ball").GetComponent<SpriteRenderer>().sprite = this.playerBallSprite;
        GameObject arrow = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/JianTou"));
        arrow.transform.position = new Vector3(-0.4f, 5f, 0f);
        base.Invoke("ActiomOver", 0.5f);
        // The same list object that GameController holds is used, so a recording made here stays
        // available after the scene reloads.
        this.actionTimeRec = GameController.GetGameController().actionTimeRec;
        this.finishLine = GameObject.FindGameObjectsWithTag("Finish");
        this.isVideo = GameController.GetGameController().isMovie;
        // In recording mode the list is cleared and the start pose is stored as frame 0, which
        // replay skips.
        if (!this.isVideo)
        {
            this.actionTimeRec.Clear();
            PlayerMovieData playerMovieData = new PlayerMovieData();
            playerMovieData.p = base.transform.position;
            playerMovieData.a = base.transform.rotation;
            this.actionTimeRec.Add(playerMovieData);
            base.StartCoroutine(this.CreaPlauClone());
        }

        Application.targetFrameRate = 60;
        // Levels up to 5 use 2, levels 6 to 15 fall linearly (level 10 gives 2 - 5/10 = 1.5), and
        // later levels use 1.
        if (Prefs.CurLevel <= 5)
            GameController.GetGameController().PlayRange = 2f;
        else if (Prefs.CurLevel <= 15)
            GameController.GetGameController().PlayRange = 2f - (Prefs.CurLevel - 5) / 10f;
        else
            GameController.GetGameController().PlayRange = 1f;
    }

    /// <summary>
    /// Invoked from Start after half a second; it restores a visible scale and a dynamic body, then
    /// hides the intro effect.
    /// </summary>
    private void ActiomOver()
    {
        base.transform.localScale = Vector3.one * 0.2f;
        this.rb2d.bodyType = RigidbodyType2D.Dynamic;
        this.m_bolleffect.SetActive(false);
        this.m_iseffect = true;
        // Replay sets positions straight from the log, so a kinematic body keeps gravity and
        // collisions from moving the ball.
        if (this.isVideo)
        {
            this.rb2d.bodyType = RigidbodyType2D.Kinematic;
        }
    }

    /// <summary>
    /// Sorts active hooks into four quadrants around the ball and keeps the nearest in each: slot 0
    /// upper-right, 1 lower-right, 2 upper-left, 3 lower-left, with ties on x or y counted as right
    /// or upper. The first filled slot in that order wins, so an upper-right hook is taken even
    /// when a closer one lies elsewhere.
    /// </summary>
    private void AttachingToHook()
    {
        if (this.activeHooks.Count == 0)
        {
            return;
        }

        if (this.cScript.guide != null)
        {
            this.cScript.guide.SetActive(false);
        }

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
        this.cScript.audioSource.PlayOneShot(this.cScript.swing);
        // Large start values so the first hook in each quadrant always qualifies; every hook lands
        // in a slot or in heldHook, so with a non-empty list a hook is always chosen.
        float upperRightDistance = 1000000f;
        float lowerRightDistance = 1000000f;
        float upperLeftDistance = 1000000f;
        float lowerLeftDistance = 1000000f;
        AnchoredJoint2D[] nearestHooks = new AnchoredJoint2D[4];
        AnchoredJoint2D heldHook = null;
        for (int i = 0; i < this.activeHooks.Count; i++)
        {
            float magnitude = (base.transform.position - this.activeHooks[i].transform.position).magnitude;
            if (this.activeHooks[i].transform.position.x >= base.transform.position.x)
            {
                if (this.activeHooks[i].transform.position.y >= base.transform.position.y)
                {
                    // A hook matching currentHook is set aside rather than competing for slot 0,
                    // and fills that slot only if no other upper-right hook was found.
                    if (this.currentHook != null && this.currentHook == this.activeHooks[i])
                    {
                        heldHook = this.activeHooks[i];
                    }
                    else if (magnitude <= upperRightDistance)
                    {
                        nearestHooks[0] = this.activeHooks[i];
                        upperRightDistance = magnitude;
                    }
                }
                else if (magnitude <= lowerRightDistance)
                {
                    nearestHooks[1] = this.activeHooks[i];
                    lowerRightDistance = magnitude;
                }
            }
            else if (this.activeHooks[i].transform.position.y >= base.transform.position.y)
            {
                if (magnitude <= upperLeftDistance)
                {
                    nearestHooks[2] = this.activeHooks[i];
                    upperLeftDistance = magnitude;
                }
            }
            else if (magnitude <= lowerLeftDistance)
            {
                nearestHooks[3] = this.activeHooks[i];
                lowerLeftDistance = magnitude;
            }
        }

        if (nearestHooks[0] == null && heldHook != null)
        {
            nearestHooks[0] = heldHook;
        }

        float[] distances = new float[]
            { upperRightDistance, lowerRightDistance, upperLeftDistance, lowerLeftDistance };
        AnchoredJoint2D chosenHook = null;
        // The 10 is a default for the rope length; it is replaced by the winning quadrant's
        // distance, so the spring starts at the ball's current distance.
        float distance = 10f;
        for (int j = 0; j < nearestHooks.Length; j++)
        {
            if (nearestHooks[j] != null)
            {
                chosenHook = nearestHooks[j];
                distance = distances[j];
                break;
            }
        }

        chosenHook.connectedBody = rb2d;
        if (chosenHook.gameObject.GetComponent<SpringJoint2D>() != null)
        {
            chosenHook.gameObject.GetComponent<SpringJoint2D>().distance = distance;
        }

        this.currentHook = chosenHook.gameObject;
        this.currentHook.GetComponent<HookTriggerScript>().SetActionCercle(true);
        chosenHook.GetComponent<SpriteRenderer>().sprite = this.activehookSprite;
        // Moving left shows the right-facing sprite, and otherwise the left one.
        if (rb2d.velocity.x < 0f)
        {
            this.playerSpriteRenderer.sprite = this.playerFinishRight;
        }
        else
        {
            this.playerSpriteRenderer.sprite = this.playerFinishLift;
        }

        isMoving = true;
        line.enabled = true;
        // FixedUpdate then draws the ball toward the hook for five steps.
        m_pull = 5f;
        // Converts spin to a boost: angular velocity -1800 gives 10, which falls in the middle
        // band and becomes 5, while any spin above -1800 gives the full 10.
        float spinBoost = -this.rb2d.angularVelocity / 180f;
        Vector3 vector = this.currentHook.transform.position - base.transform.position;
        // Both perpendiculars to the rope; the one within 90 degrees of the current velocity keeps
        // the ball's direction of travel around the hook.
        Vector3 leftTangent = Quaternion.Euler(0f, 0f, 90f) * vector;
        Vector3 rightTangent = Quaternion.Euler(0f, 0f, -90f) * vector;
        if (spinBoost < 10f)
        {
            spinBoost = 10f;
        }
        else if (spinBoost < 15f)
        {
            spinBoost = 5f;
        }
        else
        {
            spinBoost = 0f;
        }

        if (Vector3.Angle(this.rb2d.velocity, leftTangent) < 90f)
        {
            leftTangent.Normalize();
            // Speed is preserved and only its direction is changed; for example, moving right at 4
            // under a hook straight above picks the right tangent (1,0) and gives (4,0), plus up
            // to 3 more if the hook is new.
            vector = leftTangent * this.rb2d.velocity.magnitude;
            if (this.OldCurrentHook == null || this.OldCurrentHook != this.currentHook)
            {
                vector += leftTangent * spinBoost * 0.3f;
            }
        }
        else
        {
            rightTangent.Normalize();
            vector = rightTangent * this.rb2d.velocity.magnitude;
            if (this.OldCurrentHook == null || this.OldCurrentHook != this.currentHook)
            {
                vector += rightTangent * spinBoost * 0.3f;
            }
        }

        this.rb2d.velocity = vector;
        this.OldCurrentHook = this.currentHook;
    }

    /// <summary>
    /// Safe to call while not attached: the rope, attach state and pull are cleared, and the hook
    /// handling is skipped.
    /// </summary>
    private void dettachingToHook()
    {
        this.isMoving = false;
        this.line.enabled = false;
        this.m_pull = 0f;
        if (this.currentHook != null)
        {
            // Every anchored joint on the hook is released, not only the one used to attach.
            AnchoredJoint2D[] components = this.currentHook.GetComponents<AnchoredJoint2D>();
            for (int i = 0; i < components.Length; i++)
            {
                components[i].connectedBody = null;
            }

            this.currentHook.GetComponent<HookTriggerScript>().SetActionCercle(false);
            this.currentHook.GetComponent<HookTriggerScript>().DettachingToHook(Player.instance);
            this.currentHook.GetComponent<SpriteRenderer>().sprite = this.deactivehookSprite;
            this.playerSpriteRenderer.sprite = this.playerBallSprite;
            this.currentHook = null;
            // The spin is set to 180 degrees per second per unit of speed, clockwise when moving
            // right; a speed of 5 gives -900.
            if (rb2d.velocity.x > 0f)
            {
                this.rb2d.angularVelocity = -180f * this.rb2d.velocity.magnitude;
            }
            else
            {
                this.rb2d.angularVelocity = 180f * this.rb2d.velocity.magnitude;
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.quitNum++;
            if (this.quitNum >= 2)
            {
                Application.Quit();
            }
            else
            {
                // The first Escape only warns, and the second quits.
                Toast.instance.ShowMessage("Press again!", 1.5f);
            }
        }

        if (Input.GetKey(KeyCode.C) && Input.GetKeyUp(KeyCode.R))
        {
            UserData.GetManager().SaveRecJson(Time.time.ToString(), this.actionRecString);
        }

        // Replay needs no input here; FixedUpdate moves the ball from the log instead.
        if (!this.isVideo)
        {
            PlayGameUpdate();
        }

        // Keeps the label 1 unit above the ball, at a fixed z, and upright whatever the ball's
        // rotation.
        nameObject.position = transform.position + new Vector3(0, 1, -5);
        nameObject.rotation = Quaternion.Euler(0, 0, 0);
    }

    private void PlayGameUpdate()
    {
        // The timer grows before the game-over check, so it keeps running after the end, but the
        // result uploads have already read its value by then.
        this.gameTime += Time.deltaTime;
        if (this.gameOver || !this.m_iseffect)
        {
            // After a win this drifts the ball by overVelocity each frame; after a loss
            // overVelocity is still zero.
            base.transform.position = base.transform.position + this.overVelocity;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (this.cScript.guide1 != null && this.cScript.guide1.activeInHierarchy)
            {
                this.cScript.guide1.transform.Find("1").gameObject.SetActive(false);
                this.cScript.guide1.transform.Find("2").gameObject.SetActive(true);
            }

            // The old hook's joints are released before a new one is chosen, while currentHook
            // stays set so AttachingToHook still sees it.
            if (this.currentHook != null)
            {
                AnchoredJoint2D[] components = this.currentHook.GetComponents<AnchoredJoint2D>();
                for (int i = 0; i < components.Length; i++)
                {
                    components[i].connectedBody = null;
                }
            }

            this.cScript.ClickScreen(Input.mousePosition);
            this.m_isstart = true;
            this.StartPoint = Input.mousePosition;
            this.AttachingToHook();
        }

        if (Input.GetMouseButtonUp(0))
        {
            this.dettachingToHook();
            if (this.cScript.guide1 != null && this.cScript.guide1.activeInHierarchy)
            {
                this.cScript.guide1.SetActive(false);
            }
        }

        // While attached, this redraws the rope, logs the hook point and turns the ball so its
        // local up points at the hook (direction angle minus 90).
        if (this.isMoving)
        {
            this.line.SetPosition(0, base.transform.position);
            this.line.SetPosition(1, this.currentHook.transform.position);
            this.playerMovieData.c = this.currentHook.transform.position;
            Vector3 vector = this.currentHook.transform.position - base.transform.position;
            if (vector.x < 0f)
            {
                if (this.playerSpriteRenderer.sprite != this.playerFinishRight)
                {
                    this.playerSpriteRenderer.sprite = this.playerFinishRight;
                }
            }
            else if (this.rb2d.velocity.magnitude < 1f && this.playerSpriteRenderer.sprite != this.playerFinishLift)
            {
                this.playerSpriteRenderer.sprite = this.playerFinishLift;
            }

            vector.Normalize();
            float z = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
            base.transform.rotation = Quaternion.Euler(0f, 0f, z - 90f);
            // A drag of more than 150 pixels adds 5 to horizontal speed, only when that speed lies
            // in [-3, 5); for example 2 becomes 7 while 6 is left unchanged. The leftward case
            // mirrors this.
            if (Input.mousePosition.x - StartPoint.x > 150f)
            {
                StartPoint = Input.mousePosition;
                if (rb2d.velocity.x < 5f && rb2d.velocity.x >= -3f)
                {
                    rb2d.velocity = rb2d.velocity + Vector2.right * 5;
                }
            }
            else if (Input.mousePosition.x - StartPoint.x < -150f)
            {
                StartPoint = Input.mousePosition;
                if (rb2d.velocity.x > -5f && rb2d.velocity.x <= 3)
                {
                    rb2d.velocity = rb2d.velocity - Vector2.right * 5;
                }
            }
        }
        else if (this.m_isstart)
        {
            // A spin between 0 and 360 is raised to 360, and a spin from -360 to 0 becomes -360,
            // so a ball with no spin turns clockwise.
            if (this.rb2d.angularVelocity < 360f && this.rb2d.angularVelocity > 0f)
            {
                this.rb2d.angularVelocity = 360f;
            }
            else if (this.rb2d.angularVelocity >= -360f && this.rb2d.angularVelocity <= 0f)
            {
                this.rb2d.angularVelocity = -360f;
            }
        }

        // Speed is clamped to 30 while direction is kept.
        if (this.rb2d.velocity.magnitude > 30f)
        {
            this.rb2d.velocity = this.rb2d.velocity.normalized * 30f;
        }

        // The loss check runs before the finish check and returns early, so a single frame cannot
        // both lose and win.
        if (base.transform.position.y < -10f)
        {
            this.OverGame();
            return;
        }

        // Crossing the x of the first object tagged "Finish" also wins; at least one such object
        // must exist.
        if (base.transform.position.x > this.finishLine[0].transform.position.x)
        {
            this.WinGame();
            return;
        }

        // Pins the ball to a ceiling of 22 without changing its velocity.
        if (base.transform.position.y > 22f)
        {
            Vector3 position = base.transform.position;
            position.y = 22f;
            base.transform.position = position;
        }
    }

    private void FixedUpdate()
    {
        // For up to five steps after attaching, a ball more than 1 unit from the hook moves 0.1
        // units toward it in the hook's plane, so it closes at most 0.5 units in all.
        if (this.m_pull > 0)
        {
            this.m_pull -= 1;
            Vector3 position = base.transform.position;
            position.z = 0f;
            Vector3 vector = position - this.currentHook.transform.position;
            Vector3 vector2 = vector;
            vector.Normalize();
            if (vector2.magnitude > 1)
            {
                vector2 = vector2 - vector * 0.1f + this.currentHook.transform.position;
                base.transform.position = vector2;
            }
        }

        // The timer display is refreshed every step, even before play starts and after it ends.
        this.cScript.TimeUpdata(this.gameTime);
        if (this.isVideo)
        {
            if (!this.m_iseffect)
            {
                return;
            }

            // Running out of frames ends the replay through WinGame's movie branch.
            if (this.movieTimeCur >= this.actionTimeRec.Count)
            {
                this.WinGame();
                return;
            }

            this.gameTime += Time.deltaTime;
            this.cScript.JdTextUpdata(base.transform);
            PlayerMovieData playerMovieData = this.actionTimeRec[this.movieTimeCur];
            // Logged values were multiplied by 100 and truncated, so they are divided back; 123
            // becomes 1.23.
            base.transform.position = playerMovieData.p / 100f;
            Vector3 vector = playerMovieData.c / 100f;
            base.transform.rotation = new Quaternion(playerMovieData.a.x / 100f,
                playerMovieData.a.y / 100f,
                playerMovieData.a.z / 100f, playerMovieData.a.w / 100f);
            movieTimeCur++;
            // A zero hook point marks a frame recorded while not attached, because each new frame
            // leaves it at zero unless a hook is held.
            if (vector.x != 0 || vector.y != 0)
            {
                this.line.enabled = true;
                this.line.SetPosition(0, base.transform.position);
                this.line.SetPosition(1, vector);
                // Facing comes from the next frame's x: a decreasing x shows the right-facing
                // sprite and an increasing x the left one, and an equal x leaves it as is.
                if (this.movieTimeCur < this.actionTimeRec.Count &&
                    this.actionTimeRec[this.movieTimeCur].p.x < this.actionTimeRec[this.movieTimeCur - 1].p.x &&
                    this.playerSpriteRenderer.sprite != this.playerFinishRight)
                {
                    this.playerSpriteRenderer.sprite = this.playerFinishRight;
                }
                else if (this.movieTimeCur < this.actionTimeRec.Count &&
                         this.actionTimeRec[this.movieTimeCur].p.x > this.actionTimeRec[this.movieTimeCur - 1].p.x &&
                         this.playerSpriteRenderer.sprite != this.playerFinishLift)
                {
                    this.playerSpriteRenderer.sprite = this.playerFinishLift;
                }
            }
            else
            {
                this.line.enabled = false;
                if (this.playerSpriteRenderer.sprite != this.playerBallSprite)
                {
                    this.playerSpriteRenderer.sprite = this.playerBallSprite;
                }
            }
        }
        else
        {
            if (!this.m_iseffect)
            {
                return;
            }

            // One frame is logged per fixed step, so the log length follows fixed steps, not
            // rendered frames.
            if (!this.gameOver)
            {
                this.playerMovieData = new PlayerMovieData();
            }

            if (this.isMoving)
            {
                this.playerMovieData.c = this.currentHook.transform.position;
            }

            if (!this.gameOver)
            {
                this.playerMovieData.p = base.transform.position;
                this.playerMovieData.a = base.transform.rotation;
                this.actionTimeRec.Add(this.playerMovieData);
                this.cScript.JdTextUpdata(base.transform);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Ignores contacts before Start has found the canvas and after the game has ended.
        if (this.cScript == null)
        {
            return;
        }

        if (this.gameOver)
        {
            return;
        }

        if (collider.tag == "GameOver" && !this.cScript.levelCompleteGO.activeInHierarchy)
        {
            this.OverGame();
        }

        // Star totals are copied before WinGame reads them for the percentage.
        if (collider.tag == "Finish" && !this.cScript.levelCompleteGO.activeInHierarchy)
        {
            GameController.GetGameController().LevelStarsNumber = GameController.GetGameController().StarsNumber;
            GameController.GetGameController().LevelCurStarsNumber =
                GameController.GetGameController().CurStarsNumber;
            this.WinGame();
        }
    }

    /// <summary>
    /// Freezes and hides the ball, plays the loss sound and effect, then uploads the recording with
    /// result flag 0.
    /// </summary>
    public void OverGame()
    {
        this.gameOver = true;
        this.trail.enabled = false;
        this.line.enabled = false;
        this.rb2d.velocity = Vector2.zero;
        this.rb2d.angularVelocity = 0f;
        this.rb2d.bodyType = RigidbodyType2D.Static;
        m_camera.transform.eulerAngles = Vector3.zero;
        this.playerSpriteRenderer.enabled = false;
        this.cScript.OverSource();
        this.cScript.Invoke("OverPanel", 1f);
        GameObject effect = UnityEngine.Object.Instantiate<GameObject>(this.overEffect);
        effect.transform.position = Player.instance.transform.position;
        GameController.GetGameController().LevelStarsNumber = GameController.GetGameController().StarsNumber;
        GameController.GetGameController().LevelCurStarsNumber = GameController.GetGameController().CurStarsNumber;
        PlayerMovieDataList playerMovieDataList = new PlayerMovieDataList();
        // The log is cut to its first 5400 frames before upload.
        if (this.actionTimeRec.Count > 5400)
        {
            actionTimeRec.RemoveRange(5400, actionTimeRec.Count - 5400);
        }

        playerMovieDataList.d = this.actionTimeRec.ToArray();
        // Each value is multiplied by 100 and truncated toward zero, so 1.239 becomes 123 and
        // -1.239 becomes -123, keeping two decimal places as whole numbers.
        for (int i = 0; i < playerMovieDataList.d.Length; i++)
        {
            playerMovieDataList.d[i].p.x = (int)(playerMovieDataList.d[i].p.x * 100f);
            playerMovieDataList.d[i].p.y = (int)(playerMovieDataList.d[i].p.y * 100f);
            playerMovieDataList.d[i].p.z = (int)(playerMovieDataList.d[i].p.z * 100f);
            playerMovieDataList.d[i].c.x = (int)(playerMovieDataList.d[i].c.x * 100f);
            playerMovieDataList.d[i].c.y = (int)(playerMovieDataList.d[i].c.y * 100f);
            playerMovieDataList.d[i].c.z = (int)(playerMovieDataList.d[i].c.z * 100f);
            playerMovieDataList.d[i].a.x = (int)(playerMovieDataList.d[i].a.x * 100f);
            playerMovieDataList.d[i].a.y = (int)(playerMovieDataList.d[i].a.y * 100f);
            playerMovieDataList.d[i].a.z = (int)(playerMovieDataList.d[i].a.z * 100f);
            playerMovieDataList.d[i].a.w = (int)(playerMovieDataList.d[i].a.w * 100f);
        }

        this.actionRecString = JsonUtility.ToJson(playerMovieDataList);
        float levelCurStarsNumber = GameController.GetGameController().LevelCurStarsNumber;
        float levelStarsNumber = GameController.GetGameController().LevelStarsNumber;
        // Collected stars as a percentage, where 3 of 4 gives 75; a level with no stars counts as
        // 100.
        levelStarsNumber = ((levelStarsNumber == 0f) ? 1f : (levelCurStarsNumber / levelStarsNumber));
        int starPercent = (int)(levelStarsNumber * 100f);
        // The level key depends on the scene: "s" plus the secret level for "s" scenes, CurLevel
        // for numbers below 200, and 199 + RaceLevel otherwise, with the same choice made in
        // WinGame.
        if (SceneManager.GetActiveScene().name.Contains("s"))
        {
            UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
            {
                {
                    "Level", "s" + Prefs.SecretCurLevel
                },
                {
                    "Time", this.gameTime
                }
            });
            UrlController.instance.SetLevelData(0, "s" + Prefs.SecretCurLevel, this.gameTime, starPercent,
                this.actionRecString);
            return;
        }

        if (int.Parse(SceneManager.GetActiveScene().name) < 200)
        {
            UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
            {
                {
                    "Level", Prefs.CurLevel
                },
                {
                    "Time", this.gameTime
                }
            });
            UrlController.instance.SetLevelData(0, Prefs.CurLevel.ToString(), this.gameTime, starPercent,
                this.actionRecString);
            return;
        }

        UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
        {
            {
                "Level", 199 + Prefs.RaceLevel
            },
            {
                "Time", this.gameTime
            }
        });
        UrlController.instance.SetLevelData(0, (199 + Prefs.RaceLevel).ToString(), this.gameTime, starPercent,
            this.actionRecString);
    }

    /// <summary>
    /// Releases every hook and tells the canvas the race has ended. In play it uploads the
    /// recording with result flag 1; in replay it shows the panel and clears the movie flags.
    /// </summary>
    public void WinGame()
    {
        this.gameOver = true;
        this.trail.enabled = false;
        this.line.enabled = false;
        for (int i = 0; i < this.hooks.Length; i++)
        {
            this.hooks[i].GetComponent<AnchoredJoint2D>().connectedBody = null;
        }

        this.cScript.RaceEnd(this);
        if (!GameController.GetGameController().isMovie)
        {
            // Tilts the ball by the angle between its velocity and straight down, less 180, before
            // the velocity is zeroed below.
            base.transform.localEulerAngles = new Vector3(0f,
                0f,
                Vector3.Angle(this.rb2d.velocity.normalized, Vector3.down) - 180f);
            this.rb2d.freezeRotation = true;
            this.cScript.Invoke("LevelCompletePanel", 2.2f);
            this.cScript.Invoke("VedioAD", 1.5f);
            // Read from the velocity before it is zeroed, since PlayGameUpdate keeps drifting the
            // ball by this amount after the end.
            this.overVelocity =
                new Vector3(this.rb2d.velocity.normalized.x, this.rb2d.velocity.normalized.y) * 0.05f;
            this.rb2d.bodyType = RigidbodyType2D.Static;
            this.rb2d.velocity = Vector2.zero;
            this.cScript.WinSource();
            this.m_camera.SetActive(true);
            this.m_camera.transform.eulerAngles = Vector3.zero;
            PlayerMovieDataList playerMovieDataList = new PlayerMovieDataList();
            if (this.actionTimeRec.Count > 5400)
            {
                actionTimeRec.RemoveRange(5400, actionTimeRec.Count - 5400);
            }

            playerMovieDataList.d = this.actionTimeRec.ToArray();
            for (int i = 0; i < playerMovieDataList.d.Length; i++)
            {
                playerMovieDataList.d[i].p.x = (int)(playerMovieDataList.d[i].p.x * 100f);
                playerMovieDataList.d[i].p.y = (int)(playerMovieDataList.d[i].p.y * 100f);
                playerMovieDataList.d[i].p.z = (int)(playerMovieDataList.d[i].p.z * 100f);
                playerMovieDataList.d[i].c.x = (int)(playerMovieDataList.d[i].c.x * 100f);
                playerMovieDataList.d[i].c.y = (int)(playerMovieDataList.d[i].c.y * 100f);
                playerMovieDataList.d[i].c.z = (int)(playerMovieDataList.d[i].c.z * 100f);
                playerMovieDataList.d[i].a.x = (int)(playerMovieDataList.d[i].a.x * 100f);
                playerMovieDataList.d[i].a.y = (int)(playerMovieDataList.d[i].a.y * 100f);
                playerMovieDataList.d[i].a.z = (int)(playerMovieDataList.d[i].a.z * 100f);
                playerMovieDataList.d[i].a.w = (int)(playerMovieDataList.d[i].a.w * 100f);
            }

            actionRecString = JsonUtility.ToJson(playerMovieDataList);
            float levelCurStarsNumber = GameController.GetGameController().LevelCurStarsNumber;
            float levelStarsNumber = GameController.GetGameController().LevelStarsNumber;
            levelStarsNumber = ((levelStarsNumber == 0f) ? 1f : (levelCurStarsNumber / levelStarsNumber));
            int starPercent = (int)(levelStarsNumber * 100f);
            if (SceneManager.GetActiveScene().name.Contains("s"))
            {
                UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
                {
                    {
                        "Level", "s" + Prefs.SecretCurLevel
                    },
                    {
                        "Time", this.gameTime
                    }
                });
                UrlController.instance.SetLevelData(1, "s" + Prefs.SecretCurLevel, this.gameTime, starPercent,
                    this.actionRecString);
                return;
            }

            if (int.Parse(SceneManager.GetActiveScene().name) < 200)
            {
                UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
                {
                    {
                        "Level", Prefs.CurLevel
                    },
                    {
                        "Time", this.gameTime
                    }
                });
                UrlController.instance.SetLevelData(1, Prefs.CurLevel.ToString(), this.gameTime, starPercent,
                    this.actionRecString);
                return;
            }

            UrlController.instance.UploadGameMove("Game", "WinTime", new Dictionary<string, object>
            {
                {
                    "Level", 199 + Prefs.RaceLevel
                },
                {
                    "Time", this.gameTime
                }
            });
            UrlController.instance.SetLevelData(1, (199 + Prefs.RaceLevel).ToString(), this.gameTime, starPercent,
                this.actionRecString);
            return;
        }

        this.m_camera.SetActive(true);
        this.m_camera.transform.eulerAngles = Vector3.zero;
        this.rb2d.bodyType = RigidbodyType2D.Static;
        this.cScript.WinSource();
        this.cScript.SkipIsNo();
        this.cScript.Invoke("LevelCompletePanel", 0.5f);
        // Clearing these flags makes the next scene load a normal game instead of another replay.
        GameController.GetGameController().isMovie = false;
        GameController.GetGameController().isMe = false;
        this.isVideo = false;
    }

    /// <summary>
    /// The flag is set before reloading so that the next Player's Start replays GameController's
    /// list instead of clearing it.
    /// </summary>
    private void LevelMovie()
    {
        GameController.GetGameController().isMovie = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void afteraSec()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Press and release entry points that attach and release like a tap, without reading input or
    /// updating the guides.
    /// </summary>
    public void MovieMouseButtonDown()
    {
        m_isstart = true;
        AttachingToHook();
    }

    public void MovieMouseButtonUp()
    {
        dettachingToHook();
    }

    /// <summary>
    /// Repeats PlayGameUpdate's rope, sprite, rotation and spin handling, without the input, drag,
    /// speed cap or boundary checks.
    /// </summary>
    private void MovieGameUpdate()
    {
        if (!this.m_iseffect)
        {
            return;
        }

        if (this.isMoving)
        {
            this.line.SetPosition(0, base.transform.position);
            this.line.SetPosition(1, this.currentHook.transform.position);
            Vector3 vector = this.currentHook.transform.position - base.transform.position;
            if (vector.x < 0f)
            {
                if (this.playerSpriteRenderer.sprite != this.playerFinishRight)
                {
                    this.playerSpriteRenderer.sprite = this.playerFinishRight;
                }
            }
            else if (this.rb2d.velocity.magnitude < 1f && this.playerSpriteRenderer.sprite != this.playerFinishLift)
            {
                this.playerSpriteRenderer.sprite = this.playerFinishLift;
            }

            vector.Normalize();
            float z = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
            base.transform.rotation = Quaternion.Euler(0f, 0f, z - 90f);
        }
        else if (this.m_isstart)
        {
            if (this.rb2d.angularVelocity < 360f && this.rb2d.angularVelocity > 0f)
            {
                this.rb2d.angularVelocity = 360f;
            }
            else if (this.rb2d.angularVelocity >= -360f && this.rb2d.angularVelocity <= 0f)
            {
                this.rb2d.angularVelocity = -360f;
            }
        }
    }

    /// <summary>
    /// Splits str at each occurrence of tagert, keeping empty pieces: "a,b,,c" with "," gives a, b,
    /// an empty string and c. A null or empty str gives an empty list.
    /// </summary>
    public List<string> getStrListWithChar(string str, string tagert)
    {
        List<string> list = new List<string>();
        if (str != null && str != string.Empty)
        {
            for (int i = str.IndexOf(tagert); i != -1; i = str.IndexOf(tagert))
            {
                list.Add(str.Substring(0, i));
                // The rest resumes one character after the match, so a separator longer than one
                // character leaves its trailing characters at the start of the next piece.
                str = str.Substring(i + 1, str.Length - i - 1);
            }

            list.Add(str);
        }

        return list;
    }
}

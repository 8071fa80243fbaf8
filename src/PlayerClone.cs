/*
 * Plays back a recorded run as a ghost racer. Awake picks a random skin other than the saved one
 * and sets up its sprites and trail colours. Start loads the frames from a JSON file named after
 * the scene and the number field, and keeps the ghost at zero scale for half a second. After
 * ActiomOver shows it, FixedUpdate applies one recorded frame per physics step. When the frames
 * run out, it reports to CanvasScript.RaceEnd and destroys its parent.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class PlayerClone : MonoBehaviour, PlayData
{
    private Sprite playerBallSprite;

    private Sprite playerFinishLift;

    private Sprite playerFinishRight;

    private LineRenderer line;

    //拖尾颜色
    private Color[] trailColor = new[] {
                                              new Color(250f / 255f, 43f /255f, 45f/255f),
                                              new Color(234f /255f,126f/255f  , 30f /255f),
                                              new Color(249f /255f , 190f/255f , 10f/255f),
                                              new Color(221f /255f, 71f/255f, 112f/255f),
                                              new Color(56f /255f, 188f /255f , 156f /255f),
                                              new Color(71 /255f , 57f /255f, 109f /255f),
                                              new Color(174 /255f , 40f /255f , 47f /255f),
                                              new Color( 23f /255f , 109f /255f , 193 /255f),
                                              new Color(147f /255f , 211 /255f , 30f /255f),
                                          };

    public int number=1;
    void Awake()
    {
        // Integer Random.Range excludes the upper bound, so this rolls 1 to SkinNumber. A clash
        // with the saved skin moves down one, or up to 2 from skin 1: with CurSkin 3, a roll of 3
        // becomes 2.
        curSkin = UnityEngine.Random.Range(0,Prefs.SkinNumber)+1;
        if (curSkin == Prefs.CurSkin)
        {
            if (curSkin == 1)
            {
                curSkin = 2;
            }
            else
            {
                curSkin -= 1;
            }
        }
        SpriteAtlas altas = Resources.Load<SpriteAtlas>("play");
        this.playerBallSprite = altas.GetSprite(string.Format("Ball{0}",curSkin));
        this.playerFinishLift = altas.GetSprite(string.Format("character{0}01",curSkin));
        this.playerFinishRight = altas.GetSprite(string.Format("character{0}03",curSkin));
        trail = GetComponent<TrailRenderer>();
        // Color is a struct, so the array entry is edited in place and copied into the trail
        // twice: the start gets alpha 0.5 and the end gets alpha 0, both with this skin's RGB.
        trailColor[curSkin - 1].a = 0.5f;
        trail.startColor = trailColor[curSkin - 1];
        trailColor[curSkin - 1].a = 0;
        trail.endColor = trailColor[curSkin - 1];
        nameText = transform.parent.Find("name");
    }

    public int GetCurSkin()
    {
        return curSkin;
    }
    // Use this for initialization
    void Start ()
    {
        line = GetComponent<LineRenderer>();
        playerSpriteRenderer = GetComponent<SpriteRenderer>();
        playerSpriteRenderer.sprite = playerBallSprite;
        Color _c = Color.white;
        _c.a = 100f/255f;
        playerSpriteRenderer.color =_c;
        // The ghost stays at zero scale until ActiomOver, 0.5 s later, sets it to 0.2 and lets
        // FixedUpdate begin playback.
        transform.localScale = Vector3.zero;
        Invoke("ActiomOver", 0.5f);
        // With scene "Level3" and number 2, this reads "Level3-2.json". An empty list keeps
        // whatever actionTimeRec the inspector set.
        string recFile= string.Format("{0}-{1}.json", SceneManager.GetActiveScene().name,number);
        PlayerMovieDataList recs = UserData.GetManager().GetRecJson(recFile);
        if (recs.d.Length > 0)
        {
            actionTimeRec = recs.d;
        }

        cScript = FindObjectOfType<CanvasScript>();
    }
    
    void ActiomOver()
    {
        
        transform.localScale = Vector3.one*0.2f;
        m_iseffect = true;
    }

    private Transform nameText;
    private CanvasScript cScript;
    //附加特效
    public GameObject m_bolleffect;
    public PlayerMovieData[] actionTimeRec;
    float angle = 0;
    int movieTimeCur = 1;
    bool m_iseffect = false;
    SpriteRenderer playerSpriteRenderer;

    private TrailRenderer trail;
    float gameTime = 0;

    private int curSkin = 1;
    void FixedUpdate()
    {
        if (!m_iseffect)
        {
            return;
        }
        // Playback starts at index 1 because each step compares x with the previous frame. With 0
        // or 1 frames, the ghost ends on its first active step.
        if (movieTimeCur >= actionTimeRec.Length)
        {
            cScript.RaceEnd(this);
            Destroy(this.gameObject.transform.parent.gameObject);
            return;
        }

        cScript.JdTextUpdata(transform);
        
        gameTime += Time.deltaTime;
        PlayerMovieData _data = actionTimeRec[movieTimeCur];
        // Recorded values are stored at 100 times their size: p of (250, -40) puts the parent at
        // (2.5, -0.4), and each rotation component is divided the same way.
        transform.parent.position = _data.p / 100f;
        Vector3 _linep = _data.c / 100f;
        transform.rotation = new Quaternion(_data.a.x / 100f, _data.a.y / 100f, _data.a.z / 100f, _data.a.w / 100f);
        // A non-zero c draws a line from the ghost to c and picks the facing sprite by x trend.
        // Moving left shows playerFinishRight, moving right shows playerFinishLift, and an
        // unchanged x keeps the current sprite.
        if (_linep.x != 0f || _linep.y != 0f)
        {
            line.enabled = true;
            line.SetPosition(0, transform.position);
            line.SetPosition(1, _linep);
            if (actionTimeRec[movieTimeCur].p.x < actionTimeRec[movieTimeCur - 1].p.x)
            {
                if (playerSpriteRenderer.sprite != playerFinishRight)
                {
                    playerSpriteRenderer.sprite = playerFinishRight;
                }
            }
            else if (actionTimeRec[movieTimeCur].p.x > actionTimeRec[movieTimeCur - 1].p.x)
            {
                if (playerSpriteRenderer.sprite != playerFinishLift)
                {
                    playerSpriteRenderer.sprite = playerFinishLift;
                }
            }
        }
        else
        {
            line.enabled = false;
            if (playerSpriteRenderer.sprite != playerBallSprite) playerSpriteRenderer.sprite = playerBallSprite;
        }
        movieTimeCur++;
    }

    public bool GetIsPlay()
    {
        return false;
    }
}

/*
 * Plays back a downloaded recording as a replay ghost. Awake picks skin 1 or 2 and sets up its
 * sprites and trail colours. Start shows a copy of the m_bolleffect prefab with those sprites
 * while the ghost stays at zero scale, then requests level data under the next shared replay
 * number. The download callback fills actionTimeRec and sets StartReplay, which alone gates
 * FixedUpdate, so playback can begin before ActiomOver reveals the ghost. When the frames run out,
 * the parent is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class PlayerReplay : MonoBehaviour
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
                                          };

    public static int replayIndex=0;
    void Awake()
    {
        // Integer Random.Range excludes 2, so only skins 1 and 2 are used here.
        int skinIndex = UnityEngine.Random.Range(0, 2)+1;
        SpriteAtlas altas = Resources.Load<SpriteAtlas>("play");
        this.playerBallSprite = altas.GetSprite(string.Format("Ball{0}",skinIndex));
        this.playerFinishLift = altas.GetSprite(string.Format("character{0}01",skinIndex));
        this.playerFinishRight = altas.GetSprite(string.Format("character{0}03",skinIndex));
        trail = GetComponent<TrailRenderer>();
        // The start colour takes this skin's RGB at alpha 0.5 and the end takes the same RGB at
        // alpha 0. Because Color is a struct, the array entry itself ends at alpha 0.
        trailColor[skinIndex - 1].a = 0.5f;
        trail.startColor = trailColor[skinIndex - 1];
        trailColor[skinIndex - 1].a = 0;
        trail.endColor = trailColor[skinIndex - 1];
        nameText = transform.parent.Find("name");
    }
    // Use this for initialization
    void Start ()
    {
        line = GetComponent<LineRenderer>();
        playerSpriteRenderer = GetComponent<SpriteRenderer>();
        playerSpriteRenderer.sprite = playerBallSprite;
        Color _c = Color.white;
        _c.a = 150f/255f;
        playerSpriteRenderer.color  =_c;
        transform.localScale = Vector3.zero;
        // The field is replaced by its own instance, so ActiomOver hides this copy and not the
        // prefab.
        m_bolleffect = Instantiate(m_bolleffect);
        m_bolleffect.transform.position = transform.position;
        m_bolleffect.transform.Find("man").GetComponent<SpriteRenderer>().sprite = playerFinishLift;
        m_bolleffect.transform.Find("ball").GetComponent<SpriteRenderer>().sprite = playerBallSprite;
        Invoke("ActiomOver", 0.5f);

        // replayIndex is static and shared by every replay: the first to start asks for entry 1
        // and the next for 2, and the label then reads, for example, "Level3_2".
        int index = ++replayIndex;
        UrlController.instance.LoadLevelData(SceneManager.GetActiveScene().name, index,(dataTxt) =>
        {
            nameText.GetComponent<TextMesh>().text = "" + SceneManager.GetActiveScene().name +"_"+ index;
            Debug.Log(dataTxt);
            // An empty reply, where the level has no replay yet, reads as an empty record.
            PlayerMovieDataList recs = UserData.GetManager().GetRecJsonFromUrl(dataTxt) ?? new PlayerMovieDataList() { d = new PlayerMovieData[0] };
            // If the reply has no frames, the inspector's actionTimeRec stays. StartReplay is
            // still set, so an empty or one-frame list makes the ghost destroy itself on the first
            // step.
            if (recs.d.Length > 0)
            {
                actionTimeRec = recs.d;
            }

            StartReplay = true;
            Debug.Log(recs.d.Length);

        });
    }
    
    void ActiomOver()
    {
        transform.localScale = Vector3.one*0.2f;
        m_bolleffect.SetActive(false);
        m_iseffect = true;
    }

    private Transform nameText;
    //附加特效
    public GameObject m_bolleffect;
    public PlayerMovieData[] actionTimeRec;
    float angle = 0;
    int movieTimeCur = 1;
    bool m_isstart = false;
    bool m_iseffect = false;
    SpriteRenderer playerSpriteRenderer;

    private TrailRenderer trail;
    float gameTime = 0;
    int quitNum = 0;
    public bool StartReplay=false;
    void FixedUpdate()
    {
        if (!StartReplay)
        {
            return;
        }
        if (movieTimeCur >= actionTimeRec.Length)
        {
            Destroy(this.gameObject.transform.parent.gameObject);
            return;
        }
        
        gameTime += Time.deltaTime;
        // Frame values are stored at 100 times size: p of (250, -40) maps to (2.5, -0.4), and
        // rotation components are divided the same way.
        PlayerMovieData _data = actionTimeRec[movieTimeCur];
        transform.parent.position = _data.p / 100f;
        Vector3 _linep = _data.c / 100f;
        transform.rotation = new Quaternion(_data.a.x/100f, _data.a.y / 100f, _data.a.z / 100f,_data.a.w / 100f);
        // Frames with a non-zero c draw a line to c and choose the sprite by x trend against the
        // previous frame: left gives playerFinishRight, right gives playerFinishLift, and the same
        // x keeps it. Other frames hide the line and show the ball.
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

    
}

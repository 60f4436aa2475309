/*
 * Moves one van through a small state machine: it drives to a plot and is checked against that
 * plot's order. It then parks and works, or is sent away. checkDestination polls the NavMeshAgent
 * each frame and reports arrivals to the game manager, which calls the setDestination overloads to
 * send the van on. The van's task sets its colour and its avoidance priority. Gazing at an idle
 * van lets the UI manager act on it.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class Van : MonoBehaviour
{
    GameManager GM;

    public AudioClip[] clips;


    private enum State
    {
        Idle,
        Moving,
        Parking,
        Working,
        Waiting
    }

    /// <summary>
    /// -1 means no plot is assigned. When the van parks, this value decides between starting work
    /// and going idle.
    /// </summary>
    int whichPlot = -1;

    private State state;

    private Plot.Task task;
    public Plot.Task Task
    {
        get { return task; }
        set
        {
            task = value;
            setColour(GameManager.makeColour(task));
        }
    }

    private RectTransform canvas;
    parkingSpace mySpace;

    public AudioSource Audio;

    AudioManager AM;
    UIManager UIM;

    /// <summary>
    /// Only direct children are recoloured. Reading material gives each renderer its own material
    /// instance.
    /// </summary>
    private void setColour(Color colour)
    {
        foreach (Transform t in transform)
        {
            if (t.GetComponent("Renderer") != null)
            {
                Renderer r = t.GetComponent<Renderer>();
                r.material.color = colour;
            }
        }
    }

    private void Awake()
    {
        m_InteractiveItem = GetComponent<VRInteractiveItem>();

        if (m_InteractiveItem != null)
        {
            m_InteractiveItem.OnOver += triggerButton;
        }
    }

    private void Start()
    {
        UIM = FindObjectOfType<UIManager>();
        AM = FindObjectOfType<AudioManager>();
        GM = FindObjectOfType<GameManager>();

        canvas = transform.FindChild("UI") as RectTransform;
        // The three buttons send plot indices 0, 1 and 2.
        canvas.FindChild("PA").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            GM.setVanDestination(0);
        });
        canvas.FindChild("PB").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            GM.setVanDestination(1);
        });
        canvas.FindChild("PC").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            GM.setVanDestination(2);
        });

        agent = GetComponent<UnityEngine.NavMeshAgent>();
        agent.enabled = true;

        // Audio does not exist yet at this point, so setState's null check skips the idle sound on
        // this first call.
        setState(State.Idle);

        Audio = gameObject.AddComponent<AudioSource>();
        Audio.minDistance = 5.0f;
        Audio.spatialBlend = 1;
    }

    public void showUI()
    {
        if (state == State.Idle)
        {
            canvas.gameObject.SetActive(true);
        }
    }

    public void hideUI()
    {
        canvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// The old space is freed before the new one is claimed. Unity treats lower avoidance priority
    /// as more important, so a Walls van gets 22 while parking but 12 while moving.
    /// </summary>
    public void setDestination(parkingSpace ps)
    {
        if (mySpace != null)
        {
            mySpace.isFree = true;
        }
        mySpace = ps;
        mySpace.isFree = false;

        setState(State.Parking);
        if (agent != null)
        {
            agent.SetDestination(ps.transform.position);
            agent.avoidancePriority = 20 + (int)task;
            agent.Resume();
        }
    }

    public void setDestination(int in_Plot_index, Vector3 position)
    {
        if (mySpace != null)
        {
            mySpace.isFree = true;
        }
        mySpace = null;

        whichPlot = in_Plot_index;

        setState(State.Moving);

        agent.SetDestination(position);
        agent.avoidancePriority = 10 + (int)task;
        agent .Resume();
    }

    private void setState(State in_State)
    {
        state = in_State;
        if (in_State == State.Idle || in_State == State.Working)
        {
            if (Audio != null)
            {
                Audio.loop = false;
                AM.playSFX(Audio, 9, null);
            }
        }
        if (in_State == State.Moving)
        {
            if (Audio)
            {
                Audio.loop = false;
                // The engine-start clip plays once, and its callback then loops the running clip.
                AM.playSFX(Audio, 8,engineRunning);
            }
        }
    }

    void engineRunning()
    {
        Audio.loop = true;
        AM.playSFX(Audio,7,null);
    }

    private void Update()
    {
        // Copying the camera's rotation keeps the buttons facing the viewer.
        canvas.rotation = Camera.main.transform.rotation;
        checkDestination();
    }


    private void checkDestination()
    {
        // pathPending is checked because remainingDistance is not valid until a path is computed.
        // A van within 5 units has arrived at the plot.
        if (state == State.Moving && agent.remainingDistance < 5.0f && !agent.pathPending)
        {
            if (GM.checkOrder(this, whichPlot))
            {
                GM.parkedUp(this);
                setState(State.Parking);
                setDestination(GM.getParking(whichPlot));
            }
            else
            {
                GM.sendVanHome(this, false);
            }
        }
        // Parking needs a closer 1-unit stop, and the agent is halted here.
        if (state == State.Parking && agent.remainingDistance < 1.0f && !agent.pathPending)
        {
            agent.Stop();
            if (whichPlot != -1)
            {
                GM.startWork(this, whichPlot);
                setState(State.Working);
            }
            else
            {
                GM.parkedUp(this);
                setState(State.Idle);
            }
        }
    }

    public void signedOff()
    {
        GM.sendVanHome(this,true);
    }

    /// <summary>
    /// This is called when the gaze moves over the van, and it acts only while the van is idle.
    /// </summary>
    private void triggerButton()
    {
        if (state == State.Idle)
        {
            UIM.vanClicked(this);
        }
    }
    private UnityEngine.NavMeshAgent agent;

    private VRInteractiveItem m_InteractiveItem;
}

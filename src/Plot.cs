/*
 * Runs one building plot through an ordered series of construction tasks. Each task takes one van
 * whose task matches the plot's next step. startTask starts the matching house animation and
 * sound, and Update then grows the progress bar and running cost every frame. When the bar fills,
 * a paperwork prompt appears, and PaperWorkClicked signs the van off and moves on to the next
 * task. A van that arrives early is held as the waiting van and is started at sign-off. Countdown
 * timers trigger spoken reminders, and Reset puts all state back to an empty plot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plot : MonoBehaviour
{
    /// <summary>
    /// These are the bar widths: an empty bar is 0.4 wide and a full one 18.5, so each task covers
    /// 18.1 units of progress.
    /// </summary>
    private const float completeBar_Low = 0.4f;
    private const float completeBar_High = 18.5f;

    /// <summary>
    /// The declared order is the build order. PaperWorkClicked moves on by adding 1, so Floor is
    /// followed by Walls, Roof, Services, Finishes and then Complete.
    /// </summary>
    public enum Task
    {
        Empty,
        Floor,
        Walls,
        Roof,
        Services,
        Finishes,
        Complete,
        End
    }

    private Task plotTask;
    private Task nextTask;
    private Task nextNextTask;

    private bool plotActive;
    private bool workInProgress;
    private bool waitingForSignOff;

    private float taskCompletion;

    private int plotID;

    private GameObject paperWork;
    private GameObject paperWorkButton;

    private Animation house;

    private AnimationClip Floor;
    private AnimationClip Walls;
    private AnimationClip Roof;
    private AnimationClip Services;
    private AnimationClip Finishes;

    private RectTransform completeBar_Trans;
    private Image completeBar_Img;

    private Text CostText;

    /// <summary>
    /// These are reminder countdowns in seconds, where -1 means stopped. Update plays a voice line
    /// on the frame a positive value drops below zero.
    /// </summary>
    private float paperworkTime = -1.0f;
    private float emptyTime = -1.0f;
    private float waitTimer = -1.0f;

    private float plotCost;
    private float plotTime;

    parkingSpace[] spaces;

    UIManager UIM;
    GameManager GM;
    AudioManager AM;

    /// <summary>
    /// Setting progress also resizes the bar image, using the value directly as its width.
    /// </summary>
    public float TaskCompletion
    {
        get { return taskCompletion; }
        set { 
            taskCompletion = value;
            completeBar_Img.rectTransform.sizeDelta = new Vector2(taskCompletion, 1.2f);
        }
    }

    public Task PlotTask
    {
        get { return plotTask; }
    }

    public Task NextTask
    {
        get { return nextTask; }
    }

    public Task NextNextTask
    {
        get { return nextNextTask; }
    }

    public float PlotCost
    {
        get { return plotCost; }
        set { 
            plotCost = value;
            // The "0" format rounds the cost to whole pounds.
            CostText.text = "£" + plotCost.ToString("0");
        }
    }

    public float PlotTime
    {
        get { return plotTime; }
    }

    public Vector3 WaitingPoint;

    private void Awake()
    {
        UIM = FindObjectOfType<UIManager>();
        GM = FindObjectOfType<GameManager>();
        AM = FindObjectOfType<AudioManager>();

        // The fifth character of the object name gives the plot number: 'B' at index 4 gives 1.
        // That number offsets the reminder voice indices.
        plotID = name[4] - 'A';

        paperWork = transform.FindChild("PaperWork").gameObject;
        paperWork.SetActive(false);

        house = transform.FindChild("LPHouse").gameObject.GetComponent<Animation>();
        house.playAutomatically = false;
        Floor = house.GetClip("foundations2");
        Walls = house.GetClip("walls2");
        Roof = house.GetClip("roof2");
        Services = house.GetClip("services2");
        Finishes = house.GetClip("decoration2");

        house.clip = Floor;

        Transform UI=transform.FindChild("UI");

        paperWorkButton = UI.FindChild("PaperWork").gameObject;
        paperWorkButton.SetActive(false);

        completeBar_Trans = UI.FindChild("FG") as RectTransform;
        completeBar_Img = UI.FindChild("FG").GetComponent<Image>();
        // The bar stays transparent until startTask gives it the task's colour.
        completeBar_Img.color = new Color(0, 0, 0, 0);

        CostText = UI.FindChild("Cost").GetComponent<Text>();
        PlotCost = 0;
        plotTime = 0;

        spaces = new parkingSpace[2];
        spaces[0] = transform.FindChild("carpark").GetChild(0).GetComponent<parkingSpace>();
        spaces[1] = transform.FindChild("carpark").GetChild(1).GetComponent<parkingSpace>();

        WaitingPoint = transform.FindChild("WaitingPoint").position;

        plotTask = Task.Empty;
        nextTask = Task.Floor;
        nextNextTask = Task.Walls;

        AS = gameObject.AddComponent<AudioSource>();
        AS.spatialBlend = 1;
        AS.minDistance = 5.0f;
    }

    /// <summary>
    /// The two spaces are checked in order; null means both are taken.
    /// </summary>
    public parkingSpace getFreeSpace()
    {
        if (spaces[0].isFree)
        {
            return spaces[0];
        }
        if (spaces[1].isFree)
        {
            return spaces[1];
        }
        else return null;
    }

    public void Reset()
    {
        paperWork.SetActive(false);
        paperWorkButton.SetActive(false);
        workInProgress = false;
        
        completeBar_Img.color = Color.clear;

        house["foundations2"].time = 0.0f;
        house["walls2"].time = 0.0f;
        house["roof2"].time = 0.0f;
        house["services2"].time = 0.0f;
        house["decoration2"].time = 0.0f;

        house.clip = Floor;
        house.Stop();

        // Each clip is sampled at its first frame in reverse build order, so the floor's starting
        // pose is applied last and wins where clips share properties.
        Finishes.SampleAnimation(house.gameObject, 0);
        Services.SampleAnimation(house.gameObject, 0);
        Roof.SampleAnimation(house.gameObject, 0);
        Walls.SampleAnimation(house.gameObject, 0);
        Floor.SampleAnimation(house.gameObject, 0);
        
        paperWorkButton.SetActive(false);

        PlotCost = 0;
        plotTime = 0;

        plotTask = Task.Empty;
        nextTask = Task.Floor;
        nextNextTask = Task.Walls;

        currentVan = null;
        waitingVan = null;

        waitTimer =-1.0f;
        emptyTime = -1.0f;
        paperworkTime = -1.0f;

        workInProgress = false;
        waitingForSignOff = false;

        TaskCompletion = completeBar_Low;

        spaces[0].isFree = true;
        spaces[1].isFree = true;

        plotActive = false;
    }

    Van currentVan;
    Van waitingVan;

    /// <summary>
    /// A matching next task is accepted. A van one step ahead is accepted only while work is
    /// running and is reported as waiting. Any other task adds a 9000 penalty and is refused.
    /// </summary>
    public bool nextTest(Van v)
    {
        if (v.Task == NextTask)
        {
            return true;
        }
        else if (workInProgress && v.Task == NextNextTask)
        {
            GM.vanWaiting(v);
            return true;
        }
        else
        {
            PlotCost += 9000;
            return false;
        }
    }

    void Update()
    {
        if(workInProgress)
        {
            // Cost grows 1800 per second while working. Progress grows 18.1/8 per second, so the
            // bar fills from 0.4 to 18.5 in 8 seconds and adds about 14,400 to the cost.
            PlotCost += Time.deltaTime * 30 * 60;
            TaskCompletion += Time.deltaTime * 1.0f / 8.0f * 18.1f;

            // The bar is clamped at 18.5 but keeps growing, so this branch runs every frame until
            // sign-off. After each reminder the timer is re-armed to 5, which repeats the reminder
            // about every 5 seconds.
            if(TaskCompletion> completeBar_High)
            {
                TaskCompletion = completeBar_High;
                paperWork.SetActive(true);
                paperWorkButton.SetActive(true);
                GM.showPaperwork();
                if (paperworkTime <= 0)
                {
                    paperworkTime = 5.0f;
                }
                Debug.Log("paperwork!");
            }
            if (TaskCompletion > 18)
            {
                // The sound fades over the last half unit: at 18.25 the volume is 0.5, and at 18.5
                // it is 0.
                float volume = 1.0f - (TaskCompletion - 18.0f) / 0.5f;
                AS.volume = volume;
            }
        }
        if(waitingVan!=null)
        {
            // A held van costs 1440 per second until it is started.
            PlotCost += Time.deltaTime * 24 * 60;
        }

        if (paperworkTime > 0)
        {
            paperworkTime -= Time.deltaTime;
            if (paperworkTime < 0)
            {
                Debug.Log("Plot paperWork Reminder");
                AM.playVoice(null, 27 + plotID, null, 8);
            }
        }

        if (emptyTime > 0)
        {
            emptyTime -= Time.deltaTime;
            if (emptyTime < 0)
            {
                Debug.Log("Plot Empty Reminder");
                AM.playVoice(null, 24 + plotID, null, 8);
            }
        }

        if (waitTimer > 0)
        {
            waitTimer -= Time.deltaTime;
            if (waitTimer < 0)
            {
                // Random.value runs from 0 to 1, giving 15 to 19. 15 is moved to 14, so the voice
                // is 14, 16, 17, 18, or 19 only when the value is exactly 1.
                int index = (int)(15 + Random.value * 4);
                if(index==15)
                {
                    index--;
                }
                Debug.Log("Plot waiting Reminder random" + index);
                AM.playVoice(null, index, null,8);
            }
        }
    }

    /// <summary>
    /// This needs currentVan to be set. The van's task picks the clip and sound; Empty, Complete
    /// and End play nothing. The empty-plot reminder stops either way.
    /// </summary>
    private void updatePlot()
    {
        if (currentVan.Task == Task.Floor)
        {
            house.clip = Floor;
            house.Play();
            AS.volume = 1.0f;
            AM.playSFX(AS, 1, null);
        }
        if (currentVan.Task == Task.Walls)
        {
            house.clip = Walls;
            house.Play();
            AS.volume = 1.0f;
            AM.playSFX(AS, 2, null);
        }
        if (currentVan.Task == Task.Roof)
        {
            house.clip = Roof;
            house.Play();
            AS.volume = 1.0f;
            AM.playSFX(AS, 3, null);
        }
        if (currentVan.Task == Task.Finishes)
        {
            house.clip = Finishes;
            house.Play();
            AS.volume = 1.0f;
            AM.playSFX(AS, 4, null);
        }
        if (currentVan.Task == Task.Services)
        {
            house.clip = Services;
            house.Play();
            AS.volume = 1.0f;
            AM.playSFX(AS, 5, null);
        }
        emptyTime = -1;
        Debug.Log("Empty Timer Stopped");
    }

    /// <summary>
    /// Starting a task does not advance nextTask; only PaperWorkClicked does. A refused van becomes
    /// the waiting van and triggers a reminder one second later.
    /// </summary>
    public bool startTask(Van v)
    {
        if (v.Task == NextTask)
        {
            currentVan = v;
            plotTask = v.Task;

            TaskCompletion = completeBar_Low;
            completeBar_Img.color = GameManager.makeColour(currentVan.Task);

            workInProgress = true;
            plotActive = true; 

            updatePlot();
            return true;
        }
        else
        {
            waitingVan = v;
            waitTimer = 1.0f;
            Debug.Log("Nope:" + NextTask);
            return false;
        }
    }

    /// <summary>
    /// This needs a current van. It releases the van and advances the build order before deciding
    /// what the plot does next.
    /// </summary>
    public void PaperWorkClicked()
    {
        currentVan.signedOff();
        paperWork.SetActive(false);
        paperWorkButton.SetActive(false);
        workInProgress = false;

        currentVan = null;

        // After Floor is signed off, nextTask becomes Walls and nextNextTask becomes Roof.
        nextTask = nextTask + 1;
        nextNextTask = nextNextTask + 1;

        paperworkTime = -1;

        // This has to come after the increment, because only then can the held van's task equal
        // nextTask.
        if (waitingVan!=null)
        {
            startTask(waitingVan);
            waitingVan = null;
        }

        // Finishes plus one is Complete, so signing off the last step reports the plot as
        // finished.
        if(NextTask == Task.Complete)
        {
            plotActive = false;
            GM.plotComplete(this);
            emptyTime = -1;
            Debug.Log("Plot Complete");
            AM.playVoice(null, 30, null, 8);
        }
        else if(!workInProgress)
        {
            // If no held van was started, a 10-second reminder for an idle plot begins.
            emptyTime = 10;
            Debug.Log("Empty Timer Started");
        }

    }

    AudioSource AS;
}

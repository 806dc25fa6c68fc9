/*
 * Drives one AI traffic car forward along the z axis. Init or SetLane places it at one of four
 * lane x positions taken from TrafficController and copies tuning from an AIPlayerInfo; GO then
 * activates it. Each frame, Update eases currentSpeed toward targetSpeed and moves the car. It
 * uses CheckFront raycasts to lower targetSpeed behind slower traffic, and may start the FindPath
 * coroutine, which hands over to AdjustPosition and ResumeFromAdjustPosition to slide into a
 * neighbouring lane and only then commit currentLanIndex. Update and these coroutines share the
 * isFinding and isAdjustPosition flags. Coroutines are started and stopped by string name, so
 * those names must stay in step with the method names. Police cars track the player's lane and
 * speed, and are handed to TrafficController.RecyclePolice when they leave range or the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI控制总脚本
/// </summary>
public class AIMotorController : MonoBehaviour
{
    /// <summary>
    /// Init replaces this only when the supplied info has a non-null aiName.
    /// </summary>
    public string carName = "skyFucker";

    /// <summary>
    /// Init reads this before it assigns info.aiType, so its lane-placement step uses the type the
    /// car already had, not the incoming one.
    /// </summary>
    public AiType type;
    /// <summary>
    /// 车是否生效,生效后开始走
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// While true, Update starts no lane search for Normal or SmartAI cars and ArrangeSpeed leaves
    /// baseSpeed alone. It is written through the isCrashed property, which also drives the
    /// brake-light blinking.
    /// </summary>
    private bool _isCrashed = false;
    /// <summary>
    /// 车轮
    /// </summary>
    public List<Transform> tyreList;


    /// <summary>
    /// The four light objects are switched on and off through SetActive, and LateUpdate only
    /// adjusts the flare of whichever ones are currently active.
    /// </summary>
    public GameObject changLaneRightLight;
    public GameObject changLaneLeftLight;
    public GameObject stopRightLight;
    public GameObject stopLeftLight;
    /// <summary>
    /// Cached in Awake from the light objects above, so each of those objects must carry a
    /// LensFlare component.
    /// </summary>
    private LensFlare changLaneRightLightLF;
    private LensFlare changLaneLeftLightLF;
    private LensFlare stopRightLightLF;
    private LensFlare stopLeftLightLF;
    /// <summary>
    /// Evaluated at the z gap to the player divided by maxDistance_flare. For example, being 50
    /// ahead with maxDistance_flare 100 samples the curve at 0.5, and being behind the player gives
    /// a negative input.
    /// </summary>
    public AnimationCurve decayDistance;
    public float maxDistance_flare;

    //刹车灯和变道灯初始位置
    private Vector3 blPos;
    private Vector3 brPos;
    private Vector3 slPos;
    private Vector3 srPos;

    /// <summary>
    /// Gates the start of a lane search for Normal and SmartAI cars only; the police branch of
    /// Update starts FindPath without checking it.
    /// </summary>
    public bool canSwitchLane = true;
    /// <summary>
    /// When false, the car moves backwards at half of currentSpeed, and Update never starts an
    /// overtaking search for it.
    /// </summary>
    public bool isSameDirection = true;
    //车身长度
    public float halfLength = 5f;

    /// <summary>
    /// Rotated about turnCOM.up during a lane change and snapped back to zero rotation when
    /// ResumeFromAdjustPosition ends or ResetMotor runs.
    /// </summary>
    public Transform body;
    /// <summary>
    /// 初始速度
    /// </summary>
    public float baseSpeed;
    /// <summary>
    /// 车辆当前速度,受前车影响
    /// </summary>
    public float currentSpeed =0f;
    /// <summary>
    /// 车辆目标速度,自身意图
    /// </summary>
    public float targetSpeed;
    //碰撞力
    public float strength = 50f;
    //最大亮度
    public float maxBrightnessValue = 100;
    //最小亮度
    public float minBrightnessValue = 50;
    //抢道冷却
    public float overTakeCD = 20f;
    //超抢道冷却计时
    private bool overTakeCoolDown;
    /// <summary>
    /// Counts up by deltaTime until it passes overTakeCD. At that point it resets to 0 and
    /// overTakeCoolDown becomes true, which permits an overtake when a car is ahead. Finishing a
    /// lane change clears overTakeCoolDown, so the wait starts again.
    /// </summary>
    private float overTakeTimer;
    //基础警戒距离
    public float BaseWarnDistance = 5f;
    //警戒距离
    [HideInInspector]
    public float warnDistance = 5f;
    //转向旋转点
    public Transform turnCOM;
    public Transform turnResumeCOM;
    //旋转速度曲线
    public AnimationCurve turnSpeedCurve;
    /// <summary>
    /// Sampled at switchAngle minus the remaining angle, so the curve input grows from near 0 as
    /// the body straightens.
    /// </summary>
    public AnimationCurve turnResumeSpeedCurve;
    //换道速度曲线
    public AnimationCurve switchSpeedCurve;
    //换道速度影响
    public float currentSpeedFactor;
    //换道重置距离
    public float resumeTurnDistance = 1f;
    //换道基础速度
    public float switchSpeed = 5f;
    //换道角度
    public float switchAngle = 30f;
    //换道转向速度
    public float turnSpeed = 6f;
    //恢复转向速度
    public float turnResumeSpeed;
    //车道相隔距离
    public float lanWidth = 4.5f;

    /// <summary>
    /// Delay in seconds between FindPath starting (with brake lights on) and its first attempt to
    /// find a free lane; Init sets it from the info.
    /// </summary>
    public float switchWaitTime = 1f;

    /// <summary>
    /// Both rates are fed to MoveTowards once per frame without Time.deltaTime. At 60 fps an
    /// accelRate of 0.5 raises speed by about 30 per second, so the change per second depends on
    /// frame rate.
    /// </summary>
    [Header(" 速度加减速率")]
    public float accelRate = 0.5f;
    public float decelerateRate = 2.5f;

    /// <summary>
    /// 射线点集合
    /// </summary>
    public Transform pointParent;
    /// <summary>
    /// Each point casts along its own forward axis for the warning distance; the first hit of any
    /// kind makes CheckFront return true.
    /// </summary>
    public List<Transform> frontRayPointList;
    /// <summary>
    /// CheckFront reads entries 0 and 1 when frontTransverseRayCount is above zero, casting from
    /// entry 0 toward entry 1.
    /// </summary>
    public List<Transform> frontTransversePointList;
    /// <summary>
    /// Number of sideways rays spread over the warning distance ahead; 0 skips the sideways check
    /// entirely.
    /// </summary>
    public int frontTransverseRayCount = 1;
    /// <summary>
    /// Used only by FindSuitablePosition: the left points cast along their negative right axis, the
    /// right points along their right axis, each about one and a half lane widths.
    /// </summary>
    public List<Transform> leftRayPointList;
    public List<Transform> rightRayPointList;
    /// <summary>
    /// backRayPointList[0].position.z is where BroadcastBehindCar starts its backward rays.
    /// </summary>
    public List<Transform> backRayPointList;
    /// <summary>
    /// Filled in Awake with the starting local z of each back ray point, in the same order, so that
    /// ArrangeCheckPoint can rescale from the original values rather than compounding.
    /// </summary>
    private List<float> backRayPointPosZList;


    /// <summary>
    /// Every Physics.Raycast in this class uses this mask, so a car that should be seen must be on
    /// one of these layers.
    /// </summary>
    [Header("检测碰撞的层")]
    public LayerMask checkLayer;

    /// <summary>
    /// 前车
    /// </summary>
    private Transform frontCar;
    /// <summary>
    /// Fetched only when the hit transform changes from frontCar, so it always belongs to the last
    /// AICar or AIUser seen ahead.
    /// </summary>
    private AIMotorController frontMotor;
    /// <summary>
    /// 最近AI对象数组
    /// </summary>
    private AIMotorController[] nearestAheadPerLane = new AIMotorController[4];
    /// <summary>
    /// 意图车道
    /// </summary>
    private int wantLanIndex;
    /// <summary>
    /// 当前车道
    /// </summary>
    public int currentLanIndex;
    /// <summary>
    /// 目标车道
    /// </summary>
    public int targetLanIndex;
    //正在寻路
    private bool isFinding;
    //正在进行路线调整(换道)
    public bool isAdjustPosition;

    /// <summary>
    /// When true, GO (re)starts ArrangeSpeed, which keeps recomputing baseSpeed for Normal cars.
    /// </summary>
    public bool needArrangeSpeedWithPlayer = true;

    /// <summary>
    /// Computed once each time ArrangeSpeed starts, from the player's car data, and added to the
    /// lane-based base speed.
    /// </summary>
    private float extraSpeed = 0f;

    /// <summary>
    /// Fetched in Awake and may be null; GO checks for that, but UpdateIcon calls it directly.
    /// </summary>
    private ShowIcon showIcon;


    #region Init
    //创建对象初始化设置
    public void Init(int lanIndex, AIPlayerInfo info)
    {
        //只有普通AI有开始激活标志
        isActive = false;
        // Placement runs only for non-police cars. A lanIndex outside 0 to 3 leaves both position
        // and currentLanIndex unchanged. The z offsets fall in separate ranges per lane: lane 0
        // gets 20.1 to 20.2, and lane 3 gets 20.7 to 20.8.
        if (type != AiType.Police)
        {
            if (lanIndex == 0)
            {
                transform.position = new Vector3(TrafficController.instance.lanePositions[0], 0, 20 + Random.Range(0.1f, 0.2f));
                currentLanIndex = 0;
            }
            else if (lanIndex == 1)
            {
                transform.position = new Vector3(TrafficController.instance.lanePositions[1], 0, 20 + Random.Range(0.3f, 0.4f));
                currentLanIndex = 1;
            }
            else if (lanIndex == 2)
            {
                transform.position = new Vector3(TrafficController.instance.lanePositions[2], 0, 20 + Random.Range(0.5f, 0.6f));
                currentLanIndex = 2;
            }
            else if (lanIndex == 3)
            {
                transform.position = new Vector3(TrafficController.instance.lanePositions[3], 0, 20 + Random.Range(0.7f, 0.8f));
                currentLanIndex = 3;
            }
        }

        baseSpeed = info.baseSpeed;
        // For example, a baseSpeed of 36 gives 12, while 60 gives 20, which is clamped to 15.
        BaseWarnDistance = Mathf.Clamp(baseSpeed / 30 * 10, 8, 15);
        switchWaitTime = info.switchWaitTime;
        accelRate = info.accelRate;
        decelerateRate = info.decelerateRate;
        overTakeCD = info.overTakeCD;
        // If the object was never active before, Unity runs Awake at this call, after baseSpeed
        // has already been copied from info.
        gameObject.SetActive(true);
        type = info.aiType;
        if (info.aiName != null)
        {
            this.carName = info.aiName;
        }
    }

    /// <summary>
    /// Same placement as Init but with a caller-chosen z; an index outside 0 to 3 does nothing.
    /// </summary>
    public void SetLane(int lanIndex, float distance)
    {
        if (lanIndex == 0)
        {
            transform.position = new Vector3(TrafficController.instance.lanePositions[0], 0, distance);
            currentLanIndex = 0;
        }
        else if (lanIndex == 1)
        {
            transform.position = new Vector3(TrafficController.instance.lanePositions[1], 0, distance);
            currentLanIndex = 1;
        }
        else if (lanIndex == 2)
        {
            transform.position = new Vector3(TrafficController.instance.lanePositions[2], 0, distance);
            currentLanIndex = 2;
        }
        else if (lanIndex == 3)
        {
            transform.position = new Vector3(TrafficController.instance.lanePositions[3], 0, distance);
            currentLanIndex = 3;
        }
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GO()
    {
        // Update and LateUpdate return early until this flag is set, so before GO the car neither
        // moves nor spins its tyres.
        isActive = true;
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        //提示碰撞惩罚
        if (showIcon != null && ApplicationController.passType != PassType.Follow)
        {
            showIcon.Show();
        }

        if (needArrangeSpeedWithPlayer)
        {
            // Stopping by name first ensures that calling GO again leaves only one ArrangeSpeed
            // loop running on this component.
            StopCoroutine("ArrangeSpeed");
            StartCoroutine("ArrangeSpeed");
        }
        //抢道计时器(防止开局堵车)
        overTakeTimer = Random.Range(0f, overTakeCD);
        //加速
        targetSpeed = baseSpeed;

        // Clears any brake or indicator light left on from an earlier run before the car starts
        // driving.
        if (stopLeftLight.activeSelf)
            stopLeftLight.SetActive(false);
        if (stopRightLight.activeSelf)
            stopRightLight.SetActive(false);
        if (changLaneLeftLight.activeSelf)
            changLaneLeftLight.SetActive(false);
        if (changLaneRightLight.activeSelf)
            changLaneRightLight.SetActive(false);
    }

    private void Start()
    {

        // Police cars are passed to RecyclePolice as soon as Start runs. This is the same call
        // Update makes when a police car leaves range or the game ends.
        if(type==AiType.Police)
        {
            TrafficController.instance.RecyclePolice(this);
        }
    }

    #endregion

    void Awake()
    {
        // Must run before ArrangeCheckPoint, which reads this list and backRayPointList side by
        // side by index.
        backRayPointPosZList = new List<float>();
        for (int i = 0; i < backRayPointList.Count; i++)
        {
            backRayPointPosZList.Add(backRayPointList[i].localPosition.z);
        }

        changLaneRightLightLF = changLaneRightLight.GetComponent<LensFlare>();
        changLaneLeftLightLF = changLaneLeftLight.GetComponent<LensFlare>();
        stopLeftLightLF = stopLeftLight.GetComponent<LensFlare>();
        stopRightLightLF = stopRightLight.GetComponent<LensFlare>();

        // ShowIcon is optional here; a car without one simply shows no icon in GO.
        showIcon = GetComponent<ShowIcon>();

        // This runs in Awake with the Inspector speed; Init works it out again from the configured
        // baseSpeed. For example, 30 gives 10, and the result is kept between 8 and 15.
        BaseWarnDistance = Mathf.Clamp(baseSpeed / 30 * 10, 8, 15);
    }



    #region TrafficView

    void LateUpdate()
    {
        // An inactive car neither spins its tyres nor updates its light brightness.
        if (!isActive)
        {
            return;
        }

        if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING || GameController.gameStatus == GameStatus.Revive)
        {
            //轮胎转动
            for (int i = 0; i < tyreList.Count; i++)
            {
                // The angle in degrees per frame is the speed ratio, clamped to 0.2–1, times
                // deltaTime times 1710. At half of baseSpeed a tyre turns 855 degrees per second,
                // and a stopped car still turns at the 0.2 floor.
                tyreList[i].RotateAround(tyreList[i].position, tyreList[i].right, Mathf.Clamp(currentSpeed / baseSpeed, 0.2f, 1) * Time.deltaTime * 1710);
            }

        }
        // Tyres spin every frame, but the flare update below runs once in three frames: skipFlag
        // is reset to 2 and counts down through two skipped frames.
        if (skipFlag != 0)
        {
            skipFlag--;
            return;
        }
        skipFlag = 2;
        //设置灯亮度
        if (CarController.instance != null)
        {
            // One curve value is shared by all four lights, so every active light on this car gets
            // the same brightness.
            float decayDistanceValue = decayDistance.Evaluate((transform.position.z - CarController.instance.transform.position.z) / maxDistance_flare);
            if (changLaneRightLight.activeSelf)
            { 
                    changLaneRightLightLF.brightness = decayDistanceValue;
            }
            if (changLaneLeftLight.activeSelf)
            {
                    changLaneLeftLightLF.brightness = decayDistanceValue;
            }
            if (stopRightLight.activeSelf)
            { 
                    stopRightLightLF.brightness = decayDistanceValue;
            }
            if (stopLeftLight.activeSelf)
            { 
                    stopLeftLightLF.brightness = decayDistanceValue;
            }
        }
    }
    #endregion
    /// <summary>
    /// Lights both brake lamps for one second. Callers stop and restart it by name on each
    /// slowdown, so repeated braking keeps the lamps on without overlapping timers.
    /// </summary>
    private IEnumerator BrakeState()
    {
        if (!stopLeftLight.activeSelf)
        {
            stopLeftLight.SetActive(true);
        }
        if (!stopRightLight.activeSelf)
        {
            stopRightLight.SetActive(true);
        }
        yield return new WaitForSeconds(1);
        if (stopLeftLight.activeSelf)
            stopLeftLight.SetActive(false);
        if (stopRightLight.activeSelf)
            stopRightLight.SetActive(false);

    }


    void Update()
    {
        // While inactive, only targetSpeed drifts toward 8, by accelRate per frame. currentSpeed
        // and position stay untouched until GO.
        if (!isActive)
        {
            targetSpeed = Mathf.MoveTowards(targetSpeed, 8, accelRate);
            return;
 
        }
        //设置警戒距离
        warnDistance = (BaseWarnDistance) * Mathf.Clamp(currentSpeed / baseSpeed, 0.6f, 1f);

        //加减速
        if (currentSpeed <= targetSpeed)
        {
            // Speeding up uses accelRate and slowing down uses decelerateRate, each as a fixed
            // step per frame toward targetSpeed.
            currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, accelRate);
        }
        else
        {
            currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, decelerateRate);
        }
        //移动
        if (isSameDirection)
        {
            transform.Translate(transform.forward * Time.deltaTime * currentSpeed);
        }
        else
        {
            transform.Translate(-transform.forward * Time.deltaTime * currentSpeed * 0.5f);
        }

        // In other states, such as Revive, the car still moves at its current speed but makes no
        // lane or speed decisions.
        if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING)
        {

            if (type == AiType.Normal || type == AiType.SmartAI)
            {
                //抢道计时器
                if (!overTakeCoolDown)
                {
                    if (overTakeTimer <= overTakeCD)
                    {
                        overTakeTimer += Time.deltaTime;
                    }
                    else
                    {
                        overTakeTimer = 0;
                        overTakeCoolDown = true;
                    }
                }
                //如果不正在调整路线
                if (!isAdjustPosition)
                {
                    //如果正再寻路
                    if (isFinding)
                    {
                        // During a search, once the lane ahead is clear at the base warning
                        // distance, speed returns to base. Normal cars then drop the search, and
                        // SmartAI keeps it only while FindSuitableLaneAheadOfTime still reports a
                        // better lane.
                        if (!CheckFront(true))
                        {
                            targetSpeed = baseSpeed;
                            if (type == AiType.Normal)
                            {
                                StopCoroutine("FindPath");
                                isFinding = false;
                            }
                            else
                            {
                                if(!FindSuitableLaneAheadOfTime())
                                {
                                    StopCoroutine("FindPath");
                                    isFinding = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        //如果检查到前面有车
                        if (CheckFront())
                        {
                            //如果可以换道-未碰撞-当前方向是同向-抢道结束
                            if (canSwitchLane && !_isCrashed && isSameDirection && overTakeCoolDown && (type == AiType.Normal && transform.position.z + 10 > CarController.instance.transform.position.z || type == AiType.SmartAI))
                            {
                                //查找可以换道的车道
                                StartCoroutine("FindPath");
                                isFinding = true;
                            }
                        }
                        else
                        {
                            // With a clear road, the look-ahead lane scan runs once every seven
                            // frames. skipFlag1 counts 0 through 5 on six skipped frames, then the
                            // seventh frame resets it and scans.
                            if (skipFlag1 > 5)
                            {
                                skipFlag1 = 0;
                                //如果只可以超车,查找可以超车的车道
                                if (FindSuitableLaneAheadOfTime() && canSwitchLane)
                                {
                                    StartCoroutine("FindPath");
                                    isFinding = true;
                                }
                            }
                            else
                            {
                                skipFlag1++;
                            }
                            targetSpeed = baseSpeed;
                        }
                    }

                }
                else
                {
                    //如果在自动调整路线时前方有车
                    if (!CheckFront(true))
                    {
                        // While a lane change is under way, speed climbs back toward base only if
                        // nothing is ahead at the base warning distance.
                        targetSpeed = Mathf.MoveTowards(targetSpeed, baseSpeed , accelRate);
                    }
                }


            }

            //如果是警车
            if (type == AiType.Police)
            {
                //如果正在自动调整
                if (isAdjustPosition)
                {
                    //如果前方没有车,按玩家速度调整
                    if (!CheckFront(true))
                    {
                        // Only a police car that is ahead of the player is paced: more than 10
                        // ahead it aims 5 below the player's speed, and within 10 ahead it aims 1
                        // below. When it is behind, its target is left as it is.
                        if (transform.position.z - 10 > CarController.instance.transform.position.z)
                        {
                            targetSpeed = Mathf.MoveTowards(targetSpeed, CarController.instance.carMotor.currentSpeed - 5, accelRate * 0.2f);
                        }
                        else if (transform.position.z > CarController.instance.transform.position.z)
                        {
                            targetSpeed = Mathf.MoveTowards(targetSpeed, CarController.instance.carMotor.currentSpeed - 1, accelRate * 0.2f);
                        }
                    }
                }
                else
                {
                    // A police car outside the window from 100 behind to 258 ahead of the player
                    // is reset and handed back, and the rest of this frame is skipped.
                    if (transform.position.z < CarController.instance.transform.position.z - 100 || transform.position.z - 258 > CarController.instance.transform.position.z)
                    {
                        ResetMotor();
                        TrafficController.instance.RecyclePolice(this);
                        return;
                    }
                    // More than 70 ahead, the police car slows toward 5 so the player can close
                    // in, as long as nothing is ahead of it.
                    if (transform.position.z - 70 > CarController.instance.transform.position.z)
                    {
                        if (!CheckFront(true))
                        {
                            targetSpeed = Mathf.MoveTowards(targetSpeed, 5, accelRate);
                        }
                    }
                    else if (transform.position.z - halfLength - CarController.instance.halfLength > CarController.instance.transform.position.z)
                    {
                        // Between body contact and 70 ahead, a police car in another lane searches
                        // for a path, and FindSuitablePosition steers it toward
                        // CarController.LanIndex.
                        if (currentLanIndex != CarController.LanIndex)
                        {
                            wantLanIndex = CarController.LanIndex;

                            if (!CheckFront(true))
                            {
                                targetSpeed = Mathf.MoveTowards(targetSpeed, baseSpeed, accelRate * 0.2f);
                            }
                            if (!isFinding)
                            {
                                StartCoroutine("FindPath");
                                isFinding = true;
                            }
                        }
                        else
                        {
                            if (isFinding)
                            {
                                StopCoroutine("FindPath");
                                isFinding = false;
                            }
                            if (CheckFront(true))
                            {
                                StopCoroutine("FindPath");
                                isFinding = false;
                            }
                            else
                            {
                                // Once in the player's lane it aims 10 below the player's speed,
                                // kept within 4 to 100. For example, a player at 50 gives 40, and
                                // a player at 8 gives 4.
                                targetSpeed = Mathf.MoveTowards(targetSpeed, Mathf.Clamp(CarController.instance.carMotor.currentSpeed - 10, 4, 100), accelRate * 0.1f);
                            }
                        }
                    }
                    else
                    {
                        // A police car that is level with or behind the player returns to base
                        // speed when clear, and searches for another lane when blocked.
                        if (!CheckFront(true))
                        {
                            targetSpeed = Mathf.MoveTowards(targetSpeed, baseSpeed, accelRate * 0.2f);
                            if (isFinding)
                            {
                                StopCoroutine("FindPath");
                                isFinding = false;
                            }
                        }
                        else
                        {
                            if (!isFinding)
                            {
                                StartCoroutine("FindPath");
                                isFinding = true;
                            }
                        }
                    }
                }
            }
        }
        else if (GameController.gameStatus == GameStatus.GAMEOVER)
        {
            // On game over, police cars are reset and handed back every frame while this state
            // lasts; other AI cars keep driving at their current speed.
            if (type == AiType.Police)
            {
                ResetMotor();
                TrafficController.instance.RecyclePolice(this);
            }
        }
    }
    /// <summary>
    /// 检测前方是否有车
    /// </summary>
    /// <returns></returns>
    bool CheckFront(bool isBaseWarnDistance = false)
    {
        float distance;
        // The base distance is used for lane tests and during searches, so the result does not
        // shrink with speed the way warnDistance does.
        if (isBaseWarnDistance)
        {
            distance = BaseWarnDistance;
        }
        else
        {
            distance = warnDistance;
        }

        RaycastHit hit;
        //判断前方是否有车
        for (int i = 0; i < frontRayPointList.Count; i++)
        {
            // Any hit returns true, whatever its tag; the tag only decides whether targetSpeed is
            // lowered. A hit tagged AICar, AIUser or Police must carry an AIMotorController, and
            // one tagged Player must carry a CarMotor.
            if (Physics.Raycast(frontRayPointList[i].position, frontRayPointList[i].forward, out hit, distance, checkLayer))
            {
                //获取前车
                if (hit.transform != transform)
                {
                    if (hit.transform.tag == "AICar")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                            frontMotor = frontCar.GetComponent<AIMotorController>();
                        }
                        // targetSpeed is only ever lowered here, to the leader's current speed,
                        // and each time it is lowered the brake lights restart.
                        if (targetSpeed > frontMotor.currentSpeed)
                        {
                            StopCoroutine("BrakeState");
                            StartCoroutine("BrakeState");
                            if (type == AiType.SmartAI)
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                            else
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                        }
                    }
                    else if (hit.transform.tag == "AIUser")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                            frontMotor = frontCar.GetComponent<AIMotorController>();
                        }

                        if (targetSpeed > frontMotor.currentSpeed)
                        {
                            StopCoroutine("BrakeState");
                            StartCoroutine("BrakeState");

                            if (type == AiType.SmartAI)
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                            else
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                        }
                    }
                    //碰到玩家
                    else if (hit.transform.tag == "Player")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                        }
                        if (targetSpeed > frontCar.GetComponent<CarMotor>().currentSpeed)
                        {
                            StopCoroutine("BrakeState");
                            StartCoroutine("BrakeState");

                            targetSpeed = hit.transform.GetComponent<CarMotor>().currentSpeed;
                        }
                    }
                    //碰到警车
                    else if (hit.transform.tag == "Police")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                        }
                        if (targetSpeed > frontCar.GetComponent<AIMotorController>().currentSpeed)
                        {
                            StopCoroutine("BrakeState");
                            StartCoroutine("BrakeState");
                            targetSpeed = hit.transform.GetComponent<AIMotorController>().currentSpeed;
                        }

                        // Setting the timer to overTakeCD makes Update add one more deltaTime to
                        // it and then, on the following frame, mark the cooldown as over. A Normal
                        // car stuck behind police is therefore allowed to overtake almost at once.
                        if (type == AiType.Normal)
                        {
                            overTakeTimer = overTakeCD;
                        }
                    }
                }
                return true;
            }
        }

        //检查前横向
        float ratio = 1f;
        if (frontTransverseRayCount > 0)
        {
            // Spreads the sideways rays evenly over the distance. For example, a distance of 12
            // with 3 rays gives offsets of 4, 8 and 12 ahead of point 0.
            ratio = distance / (float)frontTransverseRayCount;
        }

        for (int i = 0; i < frontTransverseRayCount; i++)
        {
            // The ray length is point 0's x minus point 1's x, so the pair must be placed with
            // point 0 at the larger x for the ray to reach point 1.
            if (Physics.Raycast(frontTransversePointList[0].position + new Vector3(0, 0, ratio * (i + 1)), frontTransversePointList[1].position - frontTransversePointList[0].position, out hit, frontTransversePointList[0].position.x - frontTransversePointList[1].position.x, checkLayer))
            {
                //获取前车
                if (hit.transform != transform)
                {
                    if (hit.transform.tag == "AICar")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                            frontMotor = frontCar.GetComponent<AIMotorController>();
                        }
                        if (targetSpeed >= frontMotor.currentSpeed)
                        {
                            if (type == AiType.SmartAI)
                            {
                                // The interval is the gap between the two bodies. For example, a
                                // front car at z 30, this car at 18 and half lengths of 5 each
                                // give 2, so speeds are matched. A wider gap instead trims the
                                // target by 30 per second.
                                float interval = frontMotor.transform.position.z - transform.position.z - frontMotor.halfLength - halfLength;
                                if (interval <= 2f)
                                {
                                    targetSpeed = frontMotor.currentSpeed;
                                }
                                else
                                {
                                    targetSpeed -= Time.deltaTime * 30;
                                }
                            }
                            else
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                        }
                    }
                    // These are separate ifs rather than else-ifs, and a Player hit on this
                    // sideways ray lowers the target without lighting the brake lamps.
                    if (hit.transform.tag == "AIUser")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                            frontMotor = frontCar.GetComponent<AIMotorController>();
                        }
                        if (targetSpeed >= frontMotor.currentSpeed)
                        {
                            if (type == AiType.SmartAI)
                            {
                                float interval = frontMotor.transform.position.z - transform.position.z - frontMotor.halfLength - halfLength;
                                if (interval <= 2f)
                                {
                                    targetSpeed = frontMotor.currentSpeed;
                                }
                                else
                                {
                                    targetSpeed -= Time.deltaTime * 30;
                                }
                            }
                            else
                            {
                                targetSpeed = frontMotor.currentSpeed;
                            }
                        }
                    }

                    //碰到玩家
                    if (hit.transform.tag == "Player")
                    {
                        if (frontCar != hit.transform)
                        {
                            frontCar = hit.transform;
                        }
                        if (targetSpeed > frontCar.GetComponent<CarMotor>().currentSpeed)
                        {
                            targetSpeed = hit.transform.GetComponent<CarMotor>().currentSpeed;
                        }
                    }
                }
                return true;
            }
        }

        return false;
    }

    IEnumerator ArrangeCheckPoint()
    {
        while (true)
        {
            for (int i = 0; i < backRayPointList.Count; i++)
            {
                // Back ray points are pushed out to between 1 and 1.5 times their original z. For
                // example, a speed ratio of 0.8 gives 1.2, so an original z of −3 becomes −3.6.
                // The loop refreshes every 0.3 s.
                float clampZ = Mathf.Clamp(currentSpeed / baseSpeed * 1.5f, 1f, 1.5f);
                backRayPointList[i].localPosition = new Vector3(backRayPointList[i].localPosition.x, backRayPointList[i].localPosition.y, clampZ * backRayPointPosZList[i]);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator ArrangeSpeed()
    {
        // For example, a player maxSpeed of 150 gives 5 extra, while any value at or below 100
        // gives 0.
        extraSpeed = Mathf.Max(0,(CarController.instance.carData.maxSpeed - 100) * 0.1f);
        while (true)
        {
            if (type == AiType.Normal && isActive && !_isCrashed && !isAdjustPosition)
            {
                // Normal cars get a lane-dependent base every 0.1 s: lane 0 gets 10 plus extra and
                // lane 3 gets 34 plus extra. This overrides whatever Init or SetBaseSpeed set, as
                // long as the car is active, not crashed and not changing lanes.
                baseSpeed = currentLanIndex * 8 + 10 + extraSpeed;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Frame counters used by LateUpdate and by Update's clear-road branch to thin out work; they
    /// are shared by every call on this car.
    /// </summary>
    public int skipFlag=0;
    public int skipFlag1 = 0;
    #region Find
    //寻找路线
    IEnumerator FindPath()
    {
        // The brake lights flash once at the start of a search, before the switchWaitTime pause.
        StopCoroutine("BrakeState");
        StartCoroutine("BrakeState");
        yield return new WaitForSeconds(switchWaitTime);

        // Retries every 0.2 s until a lane change begins. Update stops the coroutine by name when
        // the search is no longer wanted.
        while (!isAdjustPosition)
        {
            //检查与前后车距离
            if (!CheckCloseCarIsAdjustPostion())
            {
                //寻找目标车位
                if (FindSuitablePosition())
                {
                    // Slower cars get a larger factor and so turn more. For example, 20 gives 0.5,
                    // 100 gives 0.2, and 5 or below clamps to 1; a speed of 0 divides to infinity,
                    // which also clamps to 1.
                    currentSpeedFactor = Mathf.Clamp(10 / currentSpeed, 0.2f, 1f);
                    if (type == AiType.Police)
                    {
                        if (TrafficController.instance.CheckPoliceCanSwitchLan(this))
                        {
                            // Both flags are set before AdjustPosition starts, so the next Update
                            // takes the adjusting branch instead of searching again.
                            isAdjustPosition = true;
                            isFinding = false;
                            StartCoroutine("AdjustPosition");
                        }
                    }
                    else
                    {
                        isAdjustPosition = true;
                        isFinding = false;
                        StartCoroutine("AdjustPosition");
                    }
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    private AIMotorController nocarFarthestCar;
    /// <summary>
    /// Returns true when the lane whose nearest car ahead is farthest away differs from this car's
    /// lane, and that car is more than 15 ahead. The winning car stays in nocarFarthestCar for
    /// FindSuitablePosition. For example, at z 100 in lane 1, with nearest cars at 110 in lane 1
    /// and 140 in lane 2, lane 2 wins.
    /// </summary>
    bool FindSuitableLaneAheadOfTime()
    {
        nearestAheadPerLane[0] = null;
        nearestAheadPerLane[1] = null;
        nearestAheadPerLane[2] = null;
        nearestAheadPerLane[3] = null;
        for (int i = 0; i < TrafficController.instance.activeAI.Count; i++)
        {
            // For each lane this keeps the nearest car ahead, the smallest z greater than this
            // car's z. A lane with no car ahead stays null and is skipped below.
            if (TrafficController.instance.activeAI[i].transform.position.z > transform.position.z)
            {
                // The car's currentLanIndex is used directly as the array index, so it must be 0
                // to 3.
                if (nearestAheadPerLane[TrafficController.instance.activeAI[i].aiMotor.currentLanIndex] == null)
                {
                    nearestAheadPerLane[TrafficController.instance.activeAI[i].aiMotor.currentLanIndex] = TrafficController.instance.activeAI[i].aiMotor;
                }
                else
                {
                    if (TrafficController.instance.activeAI[i].transform.position.z < nearestAheadPerLane[TrafficController.instance.activeAI[i].aiMotor.currentLanIndex].transform.position.z)
                    {
                        nearestAheadPerLane[TrafficController.instance.activeAI[i].aiMotor.currentLanIndex] = TrafficController.instance.activeAI[i].aiMotor;
                    }
                }
            }
        }

        // Multiplayer AI cars, when that controller exists, are merged into the same per-lane
        // nearest-ahead table.
        if (MultiplayerModeController.instance != null)
        { 
            for(int i = 0; i < MultiplayerModeController.instance.AIMotorList.Count; i++)
            {
                if(transform.position.z < MultiplayerModeController.instance.AIMotorList[i].transform.position.z)
                {
                    if (nearestAheadPerLane[MultiplayerModeController.instance.AIMotorList[i].currentLanIndex] == null)
                    {
                        nearestAheadPerLane[MultiplayerModeController.instance.AIMotorList[i].currentLanIndex] = MultiplayerModeController.instance.AIMotorList[i];
                    }
                    else
                    {
                        if (MultiplayerModeController.instance.AIMotorList[i].transform.position.z < nearestAheadPerLane[MultiplayerModeController.instance.AIMotorList[i].currentLanIndex].transform.position.z)
                        {
                            nearestAheadPerLane[MultiplayerModeController.instance.AIMotorList[i].currentLanIndex] = MultiplayerModeController.instance.AIMotorList[i];
                        }
                    }
                }
            }
        }
        nocarFarthestCar = null;
        for (int i = 0; i < 4; i++)
        {
            if (nearestAheadPerLane[i] != null)
            {
                if (nocarFarthestCar == null)
                {
                    nocarFarthestCar = nearestAheadPerLane[i];
                }
                else if (nocarFarthestCar.transform.position.z < nearestAheadPerLane[i].transform.position.z)
                {
                    nocarFarthestCar = nearestAheadPerLane[i];
                }
            }
        }
        if (nocarFarthestCar != null)
        {
            if (nocarFarthestCar.transform.position.z > transform.position.z + 15 && nocarFarthestCar.currentLanIndex != currentLanIndex)
            {
                return true;
            }
            else
            {
                // Cleared on failure so that FindSuitablePosition falls back to a random side.
                nocarFarthestCar = null;
            }
        }
        return false;

    }

    //寻找安全位置
    bool FindSuitablePosition()
    {
        float distance;
        // 0 means try the left lane (lower index) and 1 means try the right lane.
        int leftorright = Random.Range(0, 2);
        if (type == AiType.Police)
        {
            // Police steer toward the player's lane; when the lane indices are equal, the right
            // side is chosen.
            if (currentLanIndex > CarController.LanIndex)
            {
                leftorright = 0;
            }
            else
            {
                leftorright = 1;
            }
        }
        else if (type == AiType.SmartAI && nocarFarthestCar != null)
        {
            if (currentLanIndex == nocarFarthestCar.currentLanIndex) return false;

            if (currentLanIndex > nocarFarthestCar.currentLanIndex)
            {
                leftorright = 0;
            }
            else
            {
                leftorright = 1;
            }
            // The target lane is consumed here, so the next call chooses a side afresh unless the
            // look-ahead scan sets it again.
            nocarFarthestCar = null;
        }
        //最多检测1个车道
        for (int i = 1; i < 2; i++)
        {
            // The loop runs once, with i equal to 1, so this test reduces to leftorright being 0.
            if (i * leftorright == 0)
            {
                if (currentLanIndex != 0)
                {
                    bool leftBlocked = false;
                    //最多检测1格
                    for (int j = 0; j < 1; j++)
                    {
                        if (leftBlocked) break;
                        //左检测
                        distance = (j + 1.5f) * lanWidth - 2;
                        for (int p = 0; p < leftRayPointList.Count; p++)
                        {
                            if (Physics.Raycast(leftRayPointList[p].position, -leftRayPointList[p].right, distance, checkLayer))
                            {
                                leftBlocked = true;
                                break;
                            }
                        }
                        //如果左射线都没碰撞到
                        if (!leftBlocked)
                        {
                            //左侧后下方是否有车
                            pointParent.position = new Vector3(TrafficController.instance.lanePositions[currentLanIndex - 1 - j], pointParent.position.y, pointParent.position.z);
                            if (!CheckFront(true))
                            {
                                //左侧前方是否有车
                                pointParent.localPosition = Vector3.zero;
                                targetLanIndex = currentLanIndex - 1 - j;
                                return true;
                            }
                            else
                            {
                                pointParent.localPosition = Vector3.zero;
                            }
                        }
                    }
                }
            }
            else if (i * leftorright != 0)
            {
                // Lane 3 is the rightmost lane, just as lane 0 is the leftmost in the branch
                // above.
                if (currentLanIndex != 3)
                {
                    bool rightBlocked = false;
                    //最多检测1格
                    for (int k = 0; k < 1; k++)
                    {
                        if (rightBlocked) break;
                        //右检测
                        distance = (k + 1.5f) * lanWidth - 2;
                        for (int p = 0; p < rightRayPointList.Count; p++)
                        {
                            if (Physics.Raycast(rightRayPointList[p].position, rightRayPointList[p].right, distance, checkLayer))
                            {
                                rightBlocked = true;
                                break;
                            }
                        }
                        //如果右射线都没碰撞到
                        if (!rightBlocked)
                        {
                            //右侧后下方是否有车
                            pointParent.position = new Vector3(TrafficController.instance.lanePositions[currentLanIndex + 1 + k], pointParent.position.y, pointParent.position.z);
                            if (!CheckFront(true))
                            {
                                //右侧前方是否有车
                                pointParent.localPosition = Vector3.zero;
                                targetLanIndex = currentLanIndex + 1 + k;
                                return true;
                            }
                            else
                            {
                                pointParent.localPosition = Vector3.zero;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }


    #endregion


    #region Do

    //检查异侧车是否也要去往目标车道
    public bool CheckCloseCarIsAdjustPostion()
    {
        for (int i = 0; i < TrafficController.instance.activeAI.Count; i++)
        {
            // Only cars in TrafficController's activeAI list are considered here, not multiplayer
            // AI cars.
            if (TrafficController.instance.activeAI[i].aiMotor != this && TrafficController.instance.activeAI[i].aiMotor.isAdjustPosition && Mathf.Abs(TrafficController.instance.activeAI[i].transform.position.z - transform.position.z) <= (20f))
            {
                return true;
            }
        }
        return false;
    }

    //改变车道
    IEnumerator AdjustPosition()
    {
        //预计走的距离
        float distance = Mathf.Abs(transform.position.x - TrafficController.instance.lanePositions[targetLanIndex]);

        float S = 0;

        int dir = 1;

        float angle = 0;
        bool isResumePosition = false;
        // A target lane equal to the current lane takes the left branch, but its gap is 0, so the
        // loop below never runs.
        if (targetLanIndex > currentLanIndex)
        {
            StartCoroutine("DoSwitchLight", true);//控制变道灯光反馈 向右
            dir = 1;
        }
        else
        {
            StartCoroutine("DoSwitchLight", false);//控制变道灯光反馈 向左
            dir = -1;
        }

        while (S < distance)
        {
            // Runs every frame of the slide, so cars behind in the lanes being crossed keep being
            // slowed to this car's speed.
            BroadcastBehindCar();

            //车头转动到targetLanIndex
            if (angle < switchAngle * currentSpeedFactor)
            {
                // The heading builds up along turnSpeedCurve until it reaches switchAngle times
                // currentSpeedFactor; for example, 30 at a factor of 0.5 stops at 15 degrees.
                angle += turnSpeedCurve.Evaluate(angle) * Time.deltaTime * turnSpeed * currentSpeedFactor;
                body.Rotate(turnCOM.up, turnSpeedCurve.Evaluate(angle) * Time.deltaTime * dir * turnSpeed * currentSpeedFactor);
            }
            //恢复车头旋转到currentLanIndex
            if (!isResumePosition)
            {
                // Once within resumeTurnDistance of the target x, straightening starts once and
                // runs alongside the rest of the slide.
                if (Mathf.Abs(transform.position.x - TrafficController.instance.lanePositions[targetLanIndex]) < resumeTurnDistance)
                {
                    StartCoroutine("ResumeFromAdjustPosition", 1);
                    isResumePosition = true;
                }
            }
            // S advances by the same step the car moves sideways, the last step stopping at the
            // gap. The loop ends once the full lateral gap has been covered. If switchSpeedCurve
            // evaluates to 0 at some ratio, S stops growing and the loop never finishes.
            float step = Mathf.Min(switchSpeed * switchSpeedCurve.Evaluate(S / distance) * Time.deltaTime, distance - S);
            S += step;

            transform.position += new Vector3(step * dir, 0, 0);

            yield return null;
        }
    }
    //恢复朝向
    IEnumerator ResumeFromAdjustPosition(float deltaTime)
    {
        int dir = 0;

        if (targetLanIndex > currentLanIndex)
        {
            StartCoroutine("DoSwitchLight", true);//控制变道灯光反馈 向右
            dir = 1;
        }
        else
        {
            StartCoroutine("DoSwitchLight", false);//控制变道灯光反馈 向左
            dir = -1;
        }
        // Straightening starts from the full switchAngle times the factor, whatever angle the
        // slide actually reached.
        float angle = switchAngle * currentSpeedFactor;
        while (angle > 0)
        {
            BroadcastBehindCar();
            // This reduces the angle with the resume curve, and the rotation below turns back by
            // the same curve.
            angle -= turnResumeSpeedCurve.Evaluate(switchAngle - angle) * Time.deltaTime * turnResumeSpeed * currentSpeedFactor;
            body.Rotate(turnCOM.up, -dir * turnResumeSpeedCurve.Evaluate(switchAngle - angle) * Time.deltaTime * turnResumeSpeed * currentSpeedFactor);
            yield return null;
        }
        // The body is snapped to zero rotation, so whatever small rotation remains from the curve
        // steps does not persist.
        body.localEulerAngles = Vector3.zero;
        isAdjustPosition = false;
        isFinding = false;
        overTakeCoolDown = false;
        // currentLanIndex changes only here. Until this point BroadcastBehindCar, ArrangeSpeed and
        // the lane bounds in FindSuitablePosition all see the old lane.
        currentLanIndex = targetLanIndex;
        // Stopping by name ends every running DoSwitchLight, including the one AdjustPosition
        // started, before both indicators are switched off.
        StopCoroutine("DoSwitchLight");
        CloseChangeLaneLight();
    }


    //关闭换道灯
    void CloseChangeLaneLight()
    {
        changLaneRightLight.SetActive(false);
        changLaneLeftLight.SetActive(false);
    }

    //开启换车道灯
    IEnumerator DoSwitchLight(bool isright)
    {
        int count = 2;
        bool isEnable = false;
        while (true)
        {
            count++;
            // The count starts at 2 and is incremented before the test, so the first value is 3
            // and the light starts off, then toggles every 0.1 s until the coroutine is stopped.
            if (count % 2 == 0)
            {
                isEnable = true;
            }
            else
            {
                isEnable = false;
            }
            // Only the chosen side's light is toggled; the other indicator keeps whatever state it
            // had.
            if (isright)
            {
                changLaneRightLight.SetActive(isEnable);
            }
            else
            {
                changLaneLeftLight.SetActive(isEnable);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    //警告后车降速
    public void BroadcastBehindCar()
    {
        // Covers each lane from the one next to currentLanIndex through targetLanIndex. A gap of 0
        // becomes a step of −1 with zero iterations, so nothing is checked.
        int laneGap = targetLanIndex - currentLanIndex;
        int laneStep = 0;
        if (laneGap > 0)
        {
            laneStep = 1;
        }
        else
        {
            laneStep = -1;
            laneGap = -laneGap;
        }
        for (int j = 1; j <= laneGap; j++)
        {
            Vector3 pos = new Vector3(TrafficController.instance.lanePositions[currentLanIndex + laneStep * j], 1.2f, backRayPointList[0].position.z);
            for (int i = 0; i < 2; i++)
            {
                RaycastHit hit;
                // Two rays are cast per lane, 1 left and 1 right of the lane centre at height 1.2,
                // each reaching 15 backwards.
                if (Physics.Raycast(pos + new Vector3(-1 + 2 * i, 0, 0), -Vector3.forward, out hit, 15, checkLayer))
                {
                    if (hit.transform.GetComponent<AIMotorController>() == null)
                    {
                        // The first hit without an AIMotorController ends the whole broadcast, so
                        // the remaining rays and lanes are not checked this frame.
                        return;
                    }
                    if (hit.transform.GetComponent<AIMotorController>().currentSpeed > currentSpeed)
                    {
                        // Passes this car's raw speed, so SetSpeed's value rules apply. A speed of
                        // 1 or below is taken as a fraction; for example, 0.8 scales the
                        // follower's target by 0.8.
                        hit.transform.GetComponent<AIMotorController>().SetSpeed(currentSpeed);
                    }
                }
            }
        }

    }

    //后车影响前车速度
    public void SetSpeed(float value)
    {
        //直接设置
        if (value > 1)
        {
            // Values above 1 are absolute speeds; values from 0 to 1 inclusive scale the target,
            // so 0.5 turns 40 into 20 and exactly 1 leaves it unchanged; negative values are
            // added, so −5 turns 40 into 35.
            targetSpeed = value;
        }
        //百分比
        else if (value >= 0)
        {
            targetSpeed = targetSpeed * value;
        }
        //差速
        else
        {
            targetSpeed = targetSpeed + value;
        }

        // The result never goes below 0.
        if (targetSpeed < 0)
        {
            targetSpeed = 0;
        }
    }


    #endregion

    //回收
    public void ResetMotor()
    {
        // Stops the lane-change and crash coroutines by name. ArrangeSpeed is left running, but it
        // does nothing while isActive is false.
        StopCoroutine("FindPath");
        StopCoroutine("AdjustPosition");
        StopCoroutine("DoSwitchLight");
        StopCoroutine("ResumeFromAdjustPosition");
        StopCoroutine("CrashedState");

        CloseChangeLaneLight();

        // Undoes any partial body turn from an interrupted lane change.
        body.transform.localRotation = Quaternion.identity;

        isActive = false;
        isAdjustPosition = false;
        _isCrashed = false;
        isFinding = false;
    }

    //可撞属性
    IEnumerator CrashedState()
    {
        //碰撞灯状态
        float timer = 50;
        // 50 steps of 0.3 s blink the brake lamps for about 15 s. Even counts switch them off and
        // odd counts on, starting with off at 50, and both are switched off at the end.
        while (timer > 0)
        {
            if (timer % 2 == 0)
            {
                stopLeftLight.SetActive(false);
                stopRightLight.SetActive(false);
            }
            else
            {
                stopLeftLight.SetActive(true);
                stopRightLight.SetActive(true);
            }
            timer -= 1f;
            yield return new WaitForSeconds(0.3f);
        }

        stopLeftLight.SetActive(false);
        stopRightLight.SetActive(false);
    }

    public bool isCrashed
    {
        get
        {
            return _isCrashed;
        }
        set
        {
            // Setting true starts the blinking; setting false switches the brake lamps off at once
            // and stops it. Either way the backing flag is written last.
            if (value)
            {
                StartCoroutine("CrashedState");
            }
            else
            {
                stopLeftLight.SetActive(false);
                stopRightLight.SetActive(false);
                StopCoroutine("CrashedState");
            }
            _isCrashed = value;
        }
    }

    public void SetBaseSpeed(float speed)
    {
        // For Normal cars with ArrangeSpeed running, this value lasts only until the next 0.1 s
        // recalculation.
        baseSpeed = speed;
    }


    public void UpdateIcon(int index)
    {
        // An index equal to the list count still reaches ShowIcon; only a larger index is ignored.
        if (index > MultiplayerModeController.instance.AIMotorList.Count)
        {
            return;
        }
        showIcon.UpdateIcon(index);
    }
}

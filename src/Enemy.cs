/*
 * Drives one monster through the states of AIStates. Update runs the step for the current aiState
 * each frame, and ChangeState applies the NavMeshAgent, Animator and sound setup for a new state
 * before recording it. The FOVDelay coroutine polls sight until a target is found. Damage arrives
 * through GetHit and Death, summons through Calling, and the end of an attack through AttackEnd.
 * Other scripts read agent, enemy, fall and isAlive, and each death adds one to
 * GameOverEvent.inst.enemyCounter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// ChangeState has no setup for falling. That state comes only from the serialized aiState: Awake
/// prepares it and Fall ends it.
/// </summary>
public enum AIStates
{
    stay, walk, run, get_hit, fight, dead, runLikeWalk, falling, bitchCall
}

public class Enemy : MonoBehaviour
{
    [HideInInspector] public NavMeshAgent agent;
    private Animator anim;

    [Header("AI State")]
    public AIStates aiState;
    public float speedRun = 6;
    /// <summary>
    /// Visited in order by Walk, RunLikeWalk, InRun and InWalk, indexed by CurPoint.
    /// </summary>
    public List<Transform> walkPoints;
    [HideInInspector] public Vector3 targetPoint;
    /// <summary>
    /// Attack reach. CheckEnemyDistance compares squared distances (1.2 gives 1.44), while Attack
    /// compares the plain distance.
    /// </summary>
    public float disToTarget = 1.2f;
    private Rigidbody rb;
    private bool canWalk;
    private bool shout;
    private bool walk;
    /// <summary>
    /// Set once a target is chosen. It ends FOVDelay's polling and makes Calling ignored.
    /// </summary>
    private bool find;
    private bool attack;
    /// <summary>
    /// Seconds between attack starts, measured with Time.realtimeSinceStartup.
    /// </summary>
    public float timeToNextAttack;
    public int damage;
    public Transform pointOfFalling;
    public bool checkGround;
    public bool stayCall;
    public float speedCall = 2;
    int curPoint;
    /// <summary>
    /// The chased transform. The run and fight steps read its position every frame, so it must be
    /// set before those states.
    /// </summary>
    [HideInInspector] public Transform enemy;
    [HideInInspector] public bool fall;
    [HideInInspector] public bool isAlive = true;
    [Space(10)]
    [Header("Audio")]
    public AudioClip damageClip;
    public AudioClip deathClip;
    public AudioClip RAWR;
    public AudioClip attackClip;
    public AudioClip drop;
    public GameObject slicedClip;
    AudioSource source;

    /// <summary>
    /// Shout and walk timers in seconds, advanced by Time.deltaTime.
    /// </summary>
    float shoutTime;
    float shoutDelay;
    float walkTime;
    float walkDuration;
    float lastAttack;
    bool landed;
    [Space(10)]
    [Header("Field Of View")]
    public float viewRadius;
    [Range(0, 180)]
    public float viewAngle;
    public float delayFOV = 1;

    /// <summary>
    /// The setter wraps only when the value equals walkPoints.Count: with three points, index 2
    /// plus 1 becomes 0.
    /// </summary>
    public int CurPoint
    {
        get { return curPoint; }
        set
        {
            if (value == walkPoints.Count)
                curPoint = 0;
            else
                curPoint = value;
        }
    }

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        source = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody>();

        // Integer Random.Range excludes its maximum, so the first shout comes after 20 to 39
        // seconds and the first walk lasts 10 to 19 seconds.
        shoutDelay = Random.Range(20, 40);
        walkDuration = Random.Range(10, 20);

        if (aiState == AIStates.walk)
            canWalk = true;



        // A walker heads for its first point at once, so walkPoints needs at least one entry.
        if (canWalk)
        {
            targetPoint = walkPoints[CurPoint].position;
            anim.SetBool("Walk", true);
            walk = true;
            agent.SetDestination(targetPoint);
        }
        // A falling enemy is parked at pointOfFalling with its agent and gravity off, and hangs
        // there until Fall sees fall set.
        if (aiState == AIStates.falling)
        {
            anim.SetBool("Fall", true);
            agent.enabled = false;
            transform.position = pointOfFalling.position;
            transform.rotation = pointOfFalling.rotation;

            rb.useGravity = false;
        }


    }
    void Start()
    {
        // Vision is first checked after delayFOV seconds, not on the first frame.
        StartCoroutine("FOVDelay", delayFOV);

    }
    void Update()
    {
        switch (aiState)
        {
            case AIStates.stay: Shout(); break;
            case AIStates.walk:
                {
                    Shout();
                    Walk(); break;
                }
            case AIStates.run: CheckEnemyDistance(); break;
            case AIStates.get_hit: HitEnd(); break;
            case AIStates.fight: Attack(); break;
            case AIStates.dead:
                {
                    if (checkGround)
                        CheckGround();
                    break;
                }
            case AIStates.runLikeWalk: RunLikeWalk(); break;
            case AIStates.falling: Fall(); break;
            case AIStates.bitchCall: WhoCall(); break;
        }
    }



    /// <summary>
    /// Once the enemy is dead, every request is ignored. A late hit or callback can't move the body
    /// into another state, and the kill counter rises only once.
    /// </summary>
    void ChangeState(AIStates state)
    {
        if (aiState == AIStates.dead)
            return;
        switch (state)
        {
            case AIStates.stay:
                agent.isStopped = true;
                anim.SetBool("Walk", false);
                walk = false;
                break;
            case AIStates.walk:
                anim.SetBool("Walk", true);
                anim.CrossFade("Walk", 0);
                walk = true;
                agent.isStopped = false;
                break;
            case AIStates.run:
                // Needs enemy to be set, since the path is aimed at its current position.
                agent.SetDestination(enemy.position);
                agent.speed = speedRun;
                agent.isStopped = false;
                find = true;
                anim.SetBool("Attack", false);
                anim.SetBool("Target", true);
                anim.CrossFade("Run", 0);
                break;
            case AIStates.get_hit:

                ClipPlay(damageClip);
                attack = false;
                agent.velocity = Vector3.zero;
                agent.isStopped = true;
                anim.SetBool("Attack", false);


                anim.SetBool("Target", false);
                // Integer ranges: the hit variant is 0 to 2, and the attack variant below is 0 to
                // 3.
                anim.SetFloat("GetHitR", Random.Range(0, 3));
                anim.SetTrigger("Hit");
                break;
            case AIStates.fight:
                ClipPlay(attackClip);
                attack = true;
                // Records the time of this first attack, so Attack waits timeToNextAttack before
                // the next one.
                lastAttack = Time.realtimeSinceStartup;
                agent.velocity = Vector3.zero;
                agent.isStopped = true;
                anim.SetBool("Attack", true);
                anim.SetFloat("AttackR", Random.Range(0, 4));
                anim.CrossFade("Attack", 0);
                break;
            case AIStates.dead:
                GameOverEvent.inst.enemyCounter++;
                isAlive = false;
                agent.enabled = false;
                ClipPlay(deathClip);
                // Without checkGround the body freezes where it dies. With it, physics keeps
                // running until CheckGround sees the floor.
                if (!checkGround)
                {
                    rb.isKinematic = true;
                    GetComponent<CapsuleCollider>().enabled = false;
                }

                anim.SetTrigger("Death");
                break;
            case AIStates.runLikeWalk:
                anim.SetBool("Target", true);
                anim.CrossFade("Run", 0);
                agent.speed = speedRun;
                agent.isStopped = false;
                break;
            case AIStates.bitchCall:
                // Walks to the called point at speedCall, and WhoCall stops it there.
                agent.SetDestination(targetPoint);
                agent.isStopped = false;
                anim.SetBool("Walk", true);
                anim.CrossFade("Walk", 0);
                agent.speed = speedCall;
                break;
        }
        aiState = state;
    }
    /// <summary>
    /// Once shoutTime passes shoutDelay, the roar plays and walkers stop. When the shout clip
    /// reaches normalizedTime 1, walkers walk again and a new 20 to 39 second delay is drawn.
    /// </summary>
    void Shout()
    {
        if (shout)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                shout = false;
                anim.SetBool("Shout", false);
                if (canWalk)
                    ChangeState(AIStates.walk);

                shoutTime = 0;
                shoutDelay = Random.Range(20, 40);
            }
            else
                return;
        }
        else
        {
            // The shout timer runs only while the enemy isn't shouting, and it resets when the
            // shout ends.
            if (shoutTime > shoutDelay)
            {
                ClipPlay(RAWR);
                anim.SetBool("Shout", true);
                shout = true;
                if (canWalk)
                    ChangeState(AIStates.stay);
            }
            else
                shoutTime += Time.deltaTime;
        }
    }
    void RunLikeWalk()
    {
        // Unlike Walk, this stops at the last point instead of wrapping: with four points, the
        // index never passes 3.
        if (agent.remainingDistance < 1 && (CurPoint < walkPoints.Count - 1))
        {
            CurPoint++;
            targetPoint = walkPoints[CurPoint].position;
            agent.SetDestination(targetPoint);
        }
    }
    /// <summary>
    /// Alternates walking phases of 10 to 19 seconds with pauses of 5 to 7 seconds, drawing a fresh
    /// integer length for each phase. While walking, reaching within 1 unit of a point sends the
    /// agent to the next one, wrapping through CurPoint.
    /// </summary>
    void Walk()
    {
        if (walk)
        {
            if (walkTime < walkDuration)
            {
                if (agent.remainingDistance < 1)
                {
                    CurPoint++;
                    targetPoint = walkPoints[CurPoint].position;
                    agent.SetDestination(targetPoint);
                }
                walkTime += Time.deltaTime;
            }
            else
            {
                walk = false;
                anim.SetBool("Walk", false);
                agent.isStopped = true;
                walkDuration = Random.Range(5, 8);
                walkTime = 0;
            }
        }
        else
        {
            if (walkTime < walkDuration)
                walkTime += Time.deltaTime;
            else
            {
                walk = true;
                anim.SetBool("Walk", true);
                agent.isStopped = false;
                walkDuration = Random.Range(10, 20);
                walkTime = 0;
            }
        }
    }
    void CheckEnemyDistance()
    {
        // The path is refreshed every frame so the chase follows a moving target.
        agent.SetDestination(enemy.position);
        if ((enemy.position - transform.position).sqrMagnitude < disToTarget * disToTarget)
        {
            ChangeState(AIStates.fight);
        }
    }
    /// <summary>
    /// attack stays true from the start of an attack until AttackEnd clears it, so nothing happens
    /// mid-swing. After that, an enemy in reach starts a new attack once the cooldown has passed:
    /// with timeToNextAttack 2 and lastAttack 10.0, the next attack may start after 12.0. An enemy
    /// out of reach resumes the chase.
    /// </summary>
    void Attack()
    {
        if (attack)
        {
            return;
        }
        if (Vector3.Distance(enemy.position, transform.position) <= disToTarget)
        {
            if (lastAttack < Time.realtimeSinceStartup - timeToNextAttack)
            {
                attack = true;
                lastAttack = Time.realtimeSinceStartup;
                anim.SetFloat("AttackR", Random.Range(0, 4));
                anim.CrossFade("Attack", 0);
            }
        }
        else
            ChangeState(AIStates.run);
    }
    void Fall()
    {

        // fall is set by GetHit or FallingEnemies; until then the enemy keeps hanging.
        if (fall)
        {

            slicedClip.SetActive(true);
            rb.drag = 1;
            rb.useGravity = true;
            // A hit within 0.5 units below counts as landing: drag rises, the agent comes back and
            // the chase toward enemy starts.
            if (Physics.Raycast(transform.position, Vector3.down, 0.5f))
            {
                rb.drag = 4;
                slicedClip.SetActive(false);
                anim.SetBool("Fall", false);
                agent.enabled = true;

                checkGround = false;
                ClipPlay(drop);
                ChangeState(AIStates.run);
            }
        }
    }
    void ClipPlay(AudioClip clip)
    {
        // Each sound gets a random pitch between 0.9 and 1.1 so that repeated clips vary.
        source.pitch = Random.Range(0.9f, 1.1f);
        source.PlayOneShot(clip);
    }
    void WhoCall()
    {
        // A squared distance below 1 means the enemy is within 1 unit of the called point.
        if ((transform.position - targetPoint).sqrMagnitude < 1f)
            ChangeState(AIStates.stay);
    }
    /// <summary>
    /// Ignored by enemies with stayCall set, by falling ones and by enemies that have already found a
    /// target.
    /// </summary>
    public void Calling(Vector3 target)
    {

        if (stayCall || find || aiState == AIStates.falling)
            return;
        targetPoint = target;
        ChangeState(AIStates.bitchCall);

    }
    public void HitEnd()
    {

        // Waits until a Hit-tagged state on layer 0 is more than 70 percent through before chasing
        // again.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7f)
                ChangeState(AIStates.run);

    }
    public void InRun()
    {
        // Resumes from the current walk point at run speed. ChangeState here sets only the
        // animation and speed, so the destination is set afterward.
        targetPoint = walkPoints[CurPoint].position;
        ChangeState(AIStates.runLikeWalk);
        agent.SetDestination(targetPoint);

    }
    public void InWalk()
    {
        // Makes this enemy a walker from now on, so shouts also pause and resume its walk.
        canWalk = true;
        targetPoint = walkPoints[CurPoint].position;
        ChangeState(AIStates.walk);
        agent.SetDestination(targetPoint);
    }

    public void AttackEnd()
    {
        attack = false;
    }
    public void GetHit(Transform shooter)
    {

        // A hanging enemy is not staggered. The first hit releases it and makes the shooter its
        // target, and the chase begins only when Fall detects the landing.
        if (aiState == AIStates.falling)
        {
            if (enemy == null)
            {
                fall = true;
                enemy = shooter;
                find = true;
            }
            return;
        }



        // Only the first shooter becomes the target; later hits don't change it.
        if (enemy == null && shooter != null)
        {
            enemy = shooter;
            ChangeState(AIStates.run);
            find = true;
        }
        // Random.Range(0f, 10f) above 9 gives about a one-in-ten chance that a hit staggers the
        // enemy, even right after it started chasing.
        if (shooter != null && Random.Range(0f, 10f) > 9)
        {
            ChangeState(AIStates.get_hit);
        }

    }
    /// <summary>
    /// landed makes the landing freeze and sound run only once.
    /// </summary>
    void CheckGround()
    {
        if (Physics.Raycast(transform.position, Vector3.down, 0.1f) && !landed)
        {
            rb.isKinematic = true;
            GetComponent<CapsuleCollider>().enabled = false;
            ClipPlay(drop);
            landed = true;
        }
    }
    /// <summary>
    /// Needs an AttackAnim child. Colliders on inactive children are disabled too; with checkGround
    /// set, the capsule stays on until CheckGround sees the landing.
    /// </summary>
    public void Death()
    {
        ChangeState(AIStates.dead);
        rb.drag = 0;
        rb.useGravity = true;
        transform.GetComponentInChildren<AttackAnim>().dead = true;
        Collider[] cols = GetComponentsInChildren<Collider>(true);

        foreach (Collider c in cols)
        {
            // With checkGround, the capsule stays enabled so the body has something to land on.
            // Every other collider, including those on inactive children, is turned off.
            if (!checkGround || c != GetComponent<CapsuleCollider>())
                c.enabled = false;
        }

    }
    /// <summary>
    /// Turns an angle relative to the facing into a flat world direction: with yaw 90 and angle 0,
    /// sin 90 and cos 90 give (1, 0, 0).
    /// </summary>
    public Vector3 DirFromAngle(float angleInDegrees)
    {
        angleInDegrees += transform.eulerAngles.y;
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));

    }
    IEnumerator FOVDelay(float delay)
    {

        // Polling stops once a target is found or the enemy is dead.
        while (!find && aiState != AIStates.dead)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTargets();
        }
    }

    void FindVisibleTargets()
    {
        // A falling enemy waits until fall is set; sight does not start its chase.
        if (aiState == AIStates.falling)
            return;

        // Only colliders on layer 8 within viewRadius are candidates.
        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, 1 << 8);

        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            // Compared with half the view angle: a viewAngle of 90 accepts targets within 45
            // degrees of forward.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position);

                // A ray from 1 unit above the feet, tested against layer 0, must not be blocked.
                // If several targets pass, each one plays the roar, and the last one becomes
                // enemy.
                if (!Physics.Raycast(transform.position + Vector3.up, dirToTarget, dstToTarget, 1 << 0))
                {
                    enemy = target;
                    ClipPlay(RAWR);
                    ChangeState(AIStates.run);
                }


            }
        }
    }


}

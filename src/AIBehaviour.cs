/*
 * Drives an enemy with a coroutine state machine that reads AIState on each tick and runs the
 * matching handler. Update rewrites AIState every frame from the squared distance to Target: it
 * picks ATTACKING when close, and otherwise stops any running attack. The trigger callbacks mainly
 * supply Target. Attacking starts one StartAttack coroutine at a time, which every two seconds
 * turns toward the target and damages it when facing it. Collisions lower HP through GetHit, and
 * Dead ends the state loop and swaps in a replacement object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AIBehaviour : vObjectDamage
{

    [Header("AI Properties")]
    public States AIState;

    public enum States { IDLE, CHASING, ATTACKING, DEAD };

    public GameObject DeadReplacement;

    public GameObject MuzzleFlash;

    private Transform Self;

    private Animator Anim;

    private NavMeshAgent Agent;

    public Transform Target;

    [Header("Attributes")]
    public float HP = 100;

    [Header("Movement")]
    public float MoveSpeed = 2;

    public float RotateSpeed = 5;

    [Range(0, 1500), Header("Ranges")]
    public float AlertRange = 50;

    public float AttackRange = 50;

    private bool isAlive = true;

    private bool isIdle = false;

    private bool isSearching = false;

    private bool isChasing = false;

    private bool isAttacking = false;

    private float DistanceToTarget = 0;

    private float DirectionToTarget = 0;

    private WaitForSeconds StateDelay;

    private IEnumerator Attack;

    void Start()
    {
        Self = GetComponent<Transform>();
        Anim = GetComponent<Animator>();
        Agent = GetComponent<NavMeshAgent>();
        // A delay this short makes the state loop run about once per frame, since a WaitForSeconds
        // resumes no earlier than the next frame.
        StateDelay = new WaitForSeconds(0.001f);
        StartCoroutine(FSM());
    }
  

    // Update is called once per frame
    void Update()
    { 
        // CalculateDistance returns a squared length, so 50 means a real distance under about
        // 7.07. With no Target it returns 0, which also selects ATTACKING, though Attacking then
        // does nothing.
        if(CalculateDistance()<50)
        {
             ChangeAIState(States.ATTACKING);            
        }
        else
        {
            if (Attack != null)
            {
                StopCoroutine(Attack);
            }
            // Clearing the flag lets a later Attacking call start a fresh attack coroutine.
            isAttacking = false;

            ChangeAIState(States.IDLE);
        }
       
    }



    IEnumerator FSM()
    {
        // Dead sets isAlive to false, which ends this loop.
        while (isAlive)
        {
            switch (AIState)
            {
                case States.IDLE:
                    Idle();
                    break;

                case States.CHASING:
                    break;

                case States.ATTACKING:
                    Attacking();
                    break;

                case States.DEAD:
                    Dead();
                    break;

                default:
                    break;

            }

            yield return StateDelay;
        }
    }


    void Idle()
    {
        UpdateAnimator("IDLE");
    }

    void Attacking()
    {
        // The flag stops a second attack coroutine from starting while one runs, and the handle
        // stored in Attack lets Update and OnTriggerExit stop it.
        if(Target && !isAttacking)
        {
            isAttacking = true;
            StartCoroutine(Attack = StartAttack());

        }
    }

    IEnumerator StartAttack()
    {
        while(isAttacking)
        {
            if(Target)
            { 
               
                Debug.Log(CalculateDistance());
                // LookAtTarget turns only one step per call, and it is called once every two
                // seconds here. A dot above 0.9 means the target is within about 25.8 degrees of
                // forward.
                if (LookAtTarget() > 0.90f)
                {
                    UpdateAnimator("ATTACK");
                    MuzzleFlash.SetActive(true);
                   

                    if(Target != null && Target.GetComponent<Invector.CharacterController.vThirdPersonController>())
                    {                        
                        Target.GetComponent<Invector.CharacterController.vThirdPersonController>().TakeDamage(damage , true);
                        
                    }
                  
                }
            }
            else
            {
                StopCoroutine(Attack);
                isAttacking = false;
                ChangeAIState(States.IDLE);
            }

            // This pause sets the rate of attacks and of the rotation steps.
            yield return new WaitForSeconds(2f);
        }
    }


    float CalculateDistance()
    {
        if (Target != null)
        {
            Vector3 Direction = Target.position - Self.position;
            // The cached and returned value is squared, so a target 10 units away gives 100.
            DistanceToTarget = Direction.sqrMagnitude;

            return DistanceToTarget;
        }

        return 0;
    }


    float LookAtTarget()
    {
        if (Target != null)
        {
            Quaternion RotateT = Quaternion.LookRotation(Target.position - Self.position);
            // The blend factor is deltaTime times RotateSpeed; for example, 0.02 * 5 = 0.1 covers
            // a tenth of the remaining turn.
            Self.rotation = Quaternion.Lerp(Self.rotation, RotateT, Time.deltaTime * RotateSpeed);

            Vector3 Direction = (Target.position - Self.position).normalized;
            DirectionToTarget = Vector3.Dot(Direction, Self.forward);

            return DirectionToTarget;
        }

        return 0;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Update overwrites this state on its next run, so the lasting effect here is setting
            // Target.
            ChangeAIState(States.ATTACKING);
            Target = col.gameObject.transform;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            if (Attack != null)
            {
                StopCoroutine(Attack);
            }
            isAttacking = false;

            ChangeAIState(States.IDLE);
        }
    }


    void ChangeAIState(States CurrentState)
    {
        AIState = CurrentState;
    }


    void Dead()
    {
        // The guard makes later calls do nothing once death has run.
        if (isAlive)
        {
            isAlive = false;
            isAttacking = false;

            // Without DeadReplacement the object stays in the scene and only the state loop stops.
            if (DeadReplacement)
            {
                Destroy(GetComponent<CapsuleCollider>());
                Instantiate(DeadReplacement, Self.position, Self.rotation);
                gameObject.GetComponent<bl_MiniMapItem>().HideItem();

                Destroy(gameObject);
            }
        }
    }

    public void GetHit(int damage)
    {
        if (isAlive)
        {

            // HP can drop below zero, for example 10 minus 20 gives -10, and the check below still
            // triggers death.
            if (HP > 0)
            {
                HP -= damage;
            }

            if (HP <= 0)
            {
                Dead();
            }
        }
    }


    void OnCollisionEnter(Collision Col)
    {
        if (Col.gameObject.CompareTag("bullet") && isAlive)
        {
            Debug.Log(Col.gameObject.tag);
            GetHit(20);
        }

        // Damage equals current HP, so an HP of 100 takes 100 and reaches 0.
        if (Col.gameObject.layer == 16 && isAlive)
        {
            GetHit((int)HP);
        }
    }


    void UpdateAnimator(string State)
    {
        // Plays the named animator state at once; Idle calls this on every tick.
        Anim.Play(State);
    }


}

using UnityEngine;

/// <summary>
/// Player logic. Inherited from actor.
/// </summary>
public class Player : Actor
{
    /// <summary>
    /// Player move.
    /// </summary>
    private PlayerMove playerMove;
    /// <summary>
    /// Player cast.
    /// </summary>
    private PlayerCast playerCast;
    /// <summary>
    /// Record localPosition from inspector.
    /// </summary>
    private Vector3 cameraPosition;
    /// <summary>
    /// Record localEulerAngles from inspector.
    /// </summary>
    private Vector3 cameraEulerAngles;
    /// <summary>
    /// Invert position of the camera.
    /// </summary>
    private Vector3 invertPosition;
    /// <summary>
    /// Invert euler angles of the camera.
    /// </summary>
    private Vector3 invertEulerAngles;
    /// <summary>
    /// Camera offset when prop effect working.
    /// </summary>
    private Vector3 cameraOffset;
    /// <summary>
    /// Each setter passes the running total to a GameManager achievement check. Writing the public
    /// fields directly skips that check.
    /// </summary>
    private int _rockKills;
    private int _scissorsKills;
    public int _paperKills;
    public int _poisonKills;
    public int _ghostKills;
    /// <summary>
    /// Kills by rock.
    /// </summary>
    public int rockKills
    {
        get
        {
            return _rockKills;
        }
        set
        {
            _rockKills = value;
            GameManager.ReachSuperRock(value);
        }
    }
    /// <summary>
    /// Kills by scissors.
    /// </summary>
    public int scissorsKills
    {
        get
        {
            return _scissorsKills;
        }
        set
        {
            _scissorsKills = value;
            GameManager.ReachSuperScissors(value);
        }
    }
    /// <summary>
    /// Kills by paper.
    /// </summary>
    public int paperKills
    {
        get
        {
            return _paperKills;
        }
        set
        {
            _paperKills = value;
            GameManager.ReachSuperPaper(value);
        }
    }
    /// <summary>
    /// Kills by poison debuff.
    /// </summary>
    public int poisonKills
    {
        get
        {
            return _poisonKills;
        }
        set
        {
            _poisonKills = value;
            GameManager.ReachPoisonHand(value);
        }
    }
    /// <summary>
    /// Kills by sneak buff.
    /// </summary>
    public int ghostKills
    {
        get
        {
            return _ghostKills;
        }
        set
        {
            _ghostKills = value;
            GameManager.ReachGhostHand(value);
        }
    }
    /// <summary>
    /// Awake.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        /// Components.
        playerMove = GetComponent<PlayerMove>();
        playerCast = GetComponent<PlayerCast>();
        /// Camera attitude.
        cameraPosition = Camera.main.transform.position;
        cameraEulerAngles = Camera.main.transform.eulerAngles;
        // The invert view mirrors z and pitches 90 degrees further. Example: (0, 10, -8) at 50
        // degrees becomes (0, 10, 8) at 140 degrees.
        invertPosition = cameraPosition.NewZ(-cameraPosition.z);
        invertEulerAngles = cameraEulerAngles.NewX(cameraEulerAngles.x + 90);
        cameraOffset = cameraPosition;
        nickname = GameManager.instance.playerName;
    }
    /// <summary>
    /// Start.
    /// </summary>
    protected override void OnStart()
    {
        // The camera is placed before the base start and Restart run.
        Camera.main.transform.position = transform.position + cameraOffset;
        base.OnStart();
        Restart();
    }
    /// <summary>
    /// Update.
    /// </summary>
    protected override void OnUpdate()
    {
        /// Camera follow.
        if (!dead)
        {
            // Following stops on death, so the camera stays where the player died.
            Camera.main.transform.position = transform.position + cameraOffset;
        }
        base.OnUpdate();
    }
    /// <summary>
    /// Play attack SFX when execute attack.
    /// </summary>
    protected override void OnAttack()
    {
        base.OnAttack();
        GameManager.instance.PlaySound("hit");
    }
    /// <summary>
    /// Count kills by actor type.
    /// </summary>
    /// <param name="other">Target actor.</param>
    protected override void OnKill(Actor other)
    {
        base.OnKill(other);
        // Kills are counted by this player's own type at the moment of the kill.
        switch (type)
        {
            case (int)ActorType.Rock:
                rockKills++;
                break;
            case (int)ActorType.Scissors:
                scissorsKills++;
                break;
            case (int)ActorType.Paper:
                paperKills++;
                break;
        }
        // A kill made while a Sneak effect is attached counts as a ghost kill as well as a type
        // kill.
        if(GetComponent<Sneak>() != null)
        {
            ghostKills++;
        }
    }
    /// <summary>
    /// Play hurt SFX when actually hurt.
    /// </summary>
    protected override void OnDamage()
    {
        base.OnDamage();
        GameManager.instance.PlaySound("hurt");
    }
    /// <summary>
    /// Play hit SFX when dogfall.
    /// </summary>
    protected override void OnDogfall()
    {
        GameManager.instance.PlaySound("hit");
    }
    /// <summary>
    /// Stop move and cast.
    /// Play die SFX.
    /// </summary>
    protected override void OnDying()
    {
        base.OnDying();
        // The components may be absent. OnRevive re-enables them with the same guard.
        if (playerMove != null)
        {
            playerMove.enabled = false;
        }
        if (playerCast != null)
        {
            playerCast.enabled = false;
        }
        GameManager.instance.PlaySound("die");
    }
    /// <summary>
    /// Update final score.
    /// Show game over panel.
    /// </summary>
    protected override void OnDead()
    {
        base.OnDead();
        // The score is submitted before the game over panel opens.
        GameManager.instance.UpdateScore(kills);
        GameController.GetInstance().GameOver();
    }
    /// <summary>
    /// Restart actor move.
    /// </summary>
    protected override void OnRevive()
    {
        base.OnRevive();
        if (playerMove != null)
        {
            playerMove.enabled = true;
        }
        if (playerCast != null)
        {
            playerCast.enabled = true;
        }
    }
    /// <summary>
    /// Update hp and speed according to actor type.
    /// </summary>
    protected override void UpdateRolesByType()
    {
        base.UpdateRolesByType();
    }
    /// <summary>
    /// Play pick prop SFX when actually get.
    /// </summary>
    protected override void OnPickProp()
    {
        GameManager.instance.PlaySound("get_prop");
    }
    /// <summary>
    /// Play cast SFX when actually cast.
    /// </summary>
    protected override void OnCastProp()
    {
        GameManager.instance.PlaySound("cast_prop");
    }
    /// <summary>
    /// Replace original materials with sneak materials.
    /// </summary>
    public override void StartSneak()
    {
        base.StartSneak();
        SetRendererMaterials(GameManager.instance.sneakMaterials);
    }
    /// <summary>
    /// Restore original materials from sneak materials.
    /// </summary>
    public override void StopSneak()
    {
        // Materials are restored before the base stop, the reverse of StartSneak.
        ResetRendererMaterials();
        base.StopSneak();
    }
    /// <summary>
    /// Camera move and rotate to create table side-down view effect.
    /// </summary>
    public override void StartInvert()
    {
        base.StartInvert();
        // Only the offset changes here. The camera moves on the next OnUpdate, and not at all
        // while dead, while rotation changes at once.
        cameraOffset = invertPosition;
        Camera.main.transform.eulerAngles = invertEulerAngles;
    }
    /// <summary>
    /// Restore camera position and rotate.
    /// </summary>
    public override void StopInvert()
    {
        // Same split as StartInvert: rotation is restored now, and position follows on the next
        // update.
        cameraOffset = cameraPosition;
        Camera.main.transform.eulerAngles = cameraEulerAngles;
        base.StopInvert();
    }
}

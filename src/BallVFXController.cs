/*
 * Drives the ball's particle trails, collision bursts and body texture. Init creates every
 * particle system under the VFXSystem instance's transform rather than under the ball, and each
 * effect is moved to the ball's pose whenever it plays. Once Init has set play, Update calls
 * ShowTrail every frame. ShowTrail picks the idle trail for the current ball state, and it starts
 * or stops the two bonus effects by comparing the play's score multipliers with the configured
 * initial one. Show and Hide switch these effects on and off around the ball's visible life, and
 * ShowTexture sets the body materials to match the ball state.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DG.Tweening;
using Firebase.Analytics;

public class BallVFXController : BaseMonoBehaviour
{
    [Header("Trail")]
    [SerializeField] private GameObject noirIdlePSPrefab;
    [SerializeField] private GameObject regularIdlePSPrefab;
    [SerializeField] private GameObject goldIdlePSPrefab;

    [SerializeField] private GameObject speedBonusPSPrefab;
    private ParticleSystem speedBonusPS;

    [SerializeField] private GameObject wallHitBonusPSPrefab;
    private ParticleSystem wallHitBonusPS;

    /// <summary>
    /// Holds the three idle trails in the order Init adds them: noir, regular, gold.
    /// SetIdlePSsActive indexes this list by the integer value of the current ball state, so that
    /// order has to match the BallState values.
    /// </summary>
    private List<ParticleSystem> idlePSs = new List<ParticleSystem>();

    [Header("Collisions")]
    [SerializeField] private GameObject gameOverPSPrefab;
    private ParticleSystem gameOverPS;

    [SerializeField] private GameObject helmetCollisionPSPrefab;
    private ParticleSystem helmetCollisionPS;

    [SerializeField] private Renderer body;
    [SerializeField] private Transform bodyTransform;
    [SerializeField] private List<Texture> textures;
    [SerializeField] private GameObject glow;

    private BallState state;
    private BallController ballController;
    private Player player;
    private Play play;

    private void Update()
    {
        // play is only assigned in Init, so no trail logic runs before Init has been called.
        if (idlePSs != null && play != null)
        {
            ShowTrail();
        }
    }

    public void Init(BallController ballController, Player player, Play play)
    {
        this.ballController = ballController;
        this.player = player;
        this.play = play;

        // Each effect is parented to the shared VFX system rather than to the ball, so moving the
        // ball does not move its effects; PlayTrailPS and the Show...PS methods copy the ball's
        // position instead.
        var noirPS = Instantiate(noirIdlePSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        noirPS.gameObject.SetActive(true);

        idlePSs.Add(noirPS);

        var regularPS = Instantiate(regularIdlePSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        regularPS.gameObject.SetActive(true);

        idlePSs.Add(regularPS);

        var goldPS = Instantiate(goldIdlePSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        goldPS.gameObject.SetActive(true);

        idlePSs.Add(goldPS);

        speedBonusPS = Instantiate(speedBonusPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        wallHitBonusPS = Instantiate(wallHitBonusPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();

        gameOverPS = Instantiate(gameOverPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        helmetCollisionPS = Instantiate(helmetCollisionPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();

        // Runs the base class's parameterless Init only after every effect has been created.
        Init();
    }

    public override void Show()
    {
        base.Show();

        if (idlePSs != null || idlePSs.Any())
        {
            // Clear removes particles left from an earlier run, so a restarted trail does not show
            // old particles at the ball's last position.
            idlePSs.ForEach(ps => ps.Clear());

            SetIdlePSsActive(true);
        }

        if (speedBonusPS != null)
        {
            speedBonusPS.gameObject.SetActive(true);
        }

        if (wallHitBonusPS != null)
        {
            wallHitBonusPS.gameObject.SetActive(true);
        }

        ShowTexture();
    }

    public override void Hide()
    {
        base.Hide();

        if (idlePSs != null || idlePSs.Any())
        {
            SetIdlePSsActive(false);
        }

        if (speedBonusPS != null)
        {
            // The bonus effects are only stopped here and their game objects stay active; Show is
            // what activates them.
            speedBonusPS.Stop();
        }

        if (wallHitBonusPS != null)
        {
            wallHitBonusPS.Stop();
        }
    }

    public void ShowGameOverPS()
    {
         // The burst is moved to where the ball is now before playing, because its transform does
         // not follow the ball.
         gameOverPS.transform.position = transform.position;
         gameOverPS.Play();
    }

    public void ShowHelmetCollisionPS()
    {
        helmetCollisionPS.transform.position = transform.position;
        helmetCollisionPS.Play();
    }

    public void ShowTexture()
    {
        // Reads the state from play, so this overload needs Init to have run.
        ShowTexture((int)play.CurrentBallState);
    }

    public void ShowTexture(int index)
    {
        BallState ballState = (BallState)index;

        // The glow object is shown only for the Gold state and hidden for every other state.
        glow.SetActive(ballState == BallState.Gold);

        // Every material on the body gets the same texture, so a mesh with several materials
        // changes look as a whole.
        for (int i = 0; i < body.materials.Length; i++)
        {
            switch (ballState)
            {
                case BallState.Regular:
                    // Regular looks up the player's chosen skin ID. Gold and Noir look up the enum
                    // name itself, for example "Gold". Any other state leaves the textures as they
                    // were.
                    body.materials[i].SetTexture("_MainTex", ResourcesSystem.Instance.GetSkinTextureByID(player.data.skinID.ToString()));
                    break;
                case BallState.Gold:
                    body.materials[i].SetTexture("_MainTex", ResourcesSystem.Instance.GetSkinTextureByID(ballState.ToString()));
                    break;
                case BallState.Noir:
                    body.materials[i].SetTexture("_MainTex", ResourcesSystem.Instance.GetSkinTextureByID(ballState.ToString()));
                    break;
                default:
                    break;
            }
        }
    }

    public void SetIdlePSsActive(bool isActive)
    {
        // Every trail is stopped first, so after this call at most one idle trail plays: the one
        // whose list index equals the current ball state.
        idlePSs.ForEach(ps => ps.Stop());

        if (isActive)
        {
            PlayTrailPS(idlePSs[(int)play.CurrentBallState]);
        }
    }

    private void ShowTrail()
    {
        // A stopped ball has no idle trail. Otherwise the trail is restarted at the ball's pose on
        // each frame.
        if (ballController.IsStopped)
        {
            SetIdlePSsActive(false);
        }
        else
        {
            SetIdlePSsActive(true);
        }

        // A multiplier above the configured initial value means the bonus is in effect. With an
        // initial value of 1, a speed multiplier of 1.5 plays the speed trail, and a multiplier of
        // exactly 1 stops it.
        if (play.scoreSpeedMultiplier > Config.Instance.initialScoreMultiplier)
        {
            PlayTrailPS(speedBonusPS);
        }
        else
        {
            speedBonusPS.Stop();
        }

        if (play.scoreWallHitMultiplier > Config.Instance.initialScoreMultiplier)
        {
            PlayTrailPS(wallHitBonusPS);
        }
        else
        {
            wallHitBonusPS.Stop();
        }
    }

    private void PlayTrailPS(ParticleSystem ps)
    {
        // Copies both position and rotation from the ball, so a directional effect lines up with
        // the ball's facing.
        ps.transform.position = transform.position;
        ps.transform.rotation = transform.rotation;
        ps.Play();
    }
}

using GameStates;
using UnityEngine;

/// <summary>
/// The start of the game: holds the game, the view and the level, registers every game state with
/// itself as their parent and plays the current state each frame.
/// </summary>
public class GameController : MonoBehaviour
{
    public ViewController viewController;
    public LevelController levelController;

    [HideInInspector] public Game game = new Game();

    private StateMachine stateMachine = new StateMachine();

    public State CurrentState => stateMachine.CurrentState;

    private void Awake()
    {
        stateMachine.Register(new InitState(this));
        stateMachine.Register(new MainMenuState(this));
        stateMachine.Register(new InitLevelState(this));
        stateMachine.Register(new PlayLevelState(this));
        stateMachine.Register(new ContinueState(this));
        stateMachine.Register(new ContinueLevelState(this));
        stateMachine.Register(new GameOverState(this));
        stateMachine.Register(new LeaderboardState(this));
        stateMachine.Register(new StoreState(this));
    }

    private void Start()
    {
        viewController.Init();
        ToInitState();
    }

    private void Update()
    {
        if (stateMachine.CurrentState != null)
        {
            stateMachine.CurrentState.Play();
        }
    }

    /// <summary>
    /// Leaves the current state, so its static event listeners are removed with the scene.
    /// </summary>
    private void OnDestroy()
    {
        stateMachine.Clear();
    }

    public void ToInitState() { stateMachine.ChangeState<InitState>(); }
    public void ToMainMenuState() { stateMachine.ChangeState<MainMenuState>(); }
    public void ToInitLevelState() { stateMachine.ChangeState<InitLevelState>(); }
    public void ToPlayLevelState() { stateMachine.ChangeState<PlayLevelState>(); }
    public void ToContinueState() { stateMachine.ChangeState<ContinueState>(); }
    public void ToContinueLevelState() { stateMachine.ChangeState<ContinueLevelState>(); }
    public void ToGameOverState() { stateMachine.ChangeState<GameOverState>(); }
    public void ToLeaderboardState() { stateMachine.ChangeState<LeaderboardState>(); }
    public void ToStoreState() { stateMachine.ChangeState<StoreState>(); }
}

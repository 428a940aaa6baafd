/*
 * Keeps one persistent manager that holds the shared gameplay values and runs the current
 * GameState. It finds states by type among components on itself or its children. Switching calls
 * OnDeactivate on the old state and OnActivate on the new one, and Update and FixedUpdate are
 * forwarded to whichever state is current.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	//Game Variables can be accessed from anywhere
	//Gameplay values
	public float score, life, fuel;

	//Variables
	public float playerSpeed = 3;
	public float waterSpeed = 7;
	public float cannonMaxAngle = 30.1f;
	public float cannonRotationSpeed = 70.1f;
	public float cannonBallSpeed = 10;
	public float shipMaxAngle = 20;
	public float spearGravity = -1;
	public float spearSpeed = 7;
	public float barrelRetrieveSpeed = 4;
	public int icebergDamage = 30;
	public int cannonDamage = 10;
	public int repairAmmount = 1;
	public float scorePerSecond = 10, fuelPerSecond = 1;
	public int refuelAmmount = 20;
	public float enemySpeed = 5;
	public int enemyHits = 2;
	public int spawnMinTime = 1;
	public int spawnMaxTime = 4;

	/// <summary>
	/// This is static, so it survives scene loads; copies of the manager in later scenes see it set
	/// and destroy themselves in Awake.
	/// </summary>
	static private bool created = false;
	static private System.Type scheduledState = null;
	
	private GameState currentState = null;
	public static GameManager instance = null;
	
	void Awake()
	{
		if(!created)
		{
			DontDestroyOnLoad(gameObject);
			instance = gameObject.GetComponent<GameManager>();
			Init();
		}
		else{
			Destroy(gameObject);
		}
	}
	
	public GameState State { get { return currentState; } }
	
	//Essa funcao escolhe qual estado do jogo vai ser executado
	public void SetState(System.Type newStateType)
	{
		if(currentState != null)
		{
			// Compares the state object's GameObject name with the type name, so a repeated
			// request skips reactivation only when each state's object is named after its type.
			if(currentState.name.Equals(newStateType.Name))
				return;

			currentState.OnDeactivate();
		}
		
		currentState = GetComponentInChildren(newStateType) as GameState;
		
		if(currentState != null)
		{
			currentState.OnActivate();
		}
	}
	
	public void SetStateBetweenLevels(System.Type newStateType)
	{
		if(currentState != null)
		{
			currentState.OnDeactivate();
		}
		
		// Only OnDeactivate runs now. The next Update or FixedUpdate outside a level load
		// activates the stored type, so its OnActivate finds the new scene's objects.
		scheduledState = newStateType;
	}
	
	void Update()
	{
		if(Application.isLoadingLevel)
		{
			return;
		}
		
		if(scheduledState != null)
		{
			SetState(scheduledState);
			scheduledState = null;
		}
		
		if(currentState != null)
		{
			currentState.OnUpdate();
		}
	}
	
	void FixedUpdate()
	{
		if(Application.isLoadingLevel)
		{
			return;
		}
		
		if(scheduledState != null)
		{
			SetState(scheduledState);
			scheduledState = null;
		}
		
		if(currentState != null)
		{
			currentState.OnFixedUpdate();
		}
	}
	
	public void Init()
	{
		//Configura o frame rate do jogo (velocidade)
		Application.targetFrameRate = 60;
		
		if(!created)
		{
			//Escolher qual estado do jogo fazer

			SetState(typeof(MainMenuState));
			created = true;
		}
	}
}

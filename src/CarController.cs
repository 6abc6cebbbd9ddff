using System;
using UnityEngine;

[RequireComponent(typeof(HealthController))]
[RequireComponent(typeof(SoundController))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ParticleSystemController))]

public class CarController : MonoBehaviour {

	#region OnLan

	public delegate void OnLanding ();
	public event OnLanding onLanding;
	public event OnLanding onLoseByFuel;

	public System.Action onLowFuel = () => { };
	public System.Action onHighFuel = () => { };

	#endregion

	#region Enumeradores

	//El enumerador principal que manejará todos los estados del coche -
	public currentCarState carState = currentCarState.idle;
	public enum currentCarState {accelerate, reverse, braking, outOfControl, idle, broken};
	//Estado en el cual se manejan las ruedas
	public wheelsPlace currentWheelsPlace;
	public enum wheelsPlace{flying, grounded, other};
	public vehicleType vehicleTypeDrive;
	public enum vehicleType{fourWheels, twoWheels}; 
	// Indica la ubicación de la tracción del auto
	public wheelDrive carWheelDrive;
	public enum wheelDrive{back, front, total};
	// Este enum lo usaremos en DisplayInformation para saber en que medida de tiempo es la velocidad
    public SpeedType speedType; 
    public enum SpeedType{MPH, KPH}; //MPH Miles Per Hour, KPH Kilometers Per Hour


	#endregion

	#region Variables públicas

	//Velocidad máxima
	public float maxSpeed;

	//Estos valores sirven para previsualizar el cambio en los valores para el agarre del suelo, dependiendo la velocidad en el que está el auto
	[Header("Upgrade del motor")]
	//El máximo torque cuando acelera
	public float maxTorqueAccelerate;
	//El máximo torque cuando desacelera
	public float maxTorqueDecelerate;
	//El máximo torque de frenado
	public float maxTorqueBreak;

	[Header("Upgrade de giro en el aire")]
	public float torqueOnAir;

	[Header("Upgrade de suspensión")]
	//Los puntos para definir la rigidez de la suspención
	public float suspension;
	//La velocidad para regresar la suspensión a su posición normal
	public float wheelReturnSpeed;

	[Header("Upgrade del fuel")]
	//El máximo valor de la gasolina
	public float maxFuel;
	//Esta variable guarda el valor actual de la gasolina
	float currentFuel;
	//El inicio del tiempo para descontar la gasolina
	public float timeSubFuelIdle;
	//El inicio del tiempo para descontar la gasolina
	public float timeSubFuelMoving;
	float lastTimeSubFuel;

	[Header("Controladores de las ruedas")]
	public WheelController BRWheel;
	public WheelController BLWheel;
	public WheelController FRWheel;
	public WheelController FLWheel;

	#endregion

	#region Variables privadas

	//El Rigidbody del auto, lo recibimos al inicio del mismo
	[HideInInspector]
	public Rigidbody myRB;

	//El acelerador del auto, siempre tendrá un valor desde 0 a 1
	float motor;

	//Variables para encontrar la velocidad con que se acelera o se desacelera
	float startingTime;
	bool accelerating;
	bool reversing;
	bool hasNitro;
	float nitroEndTime;
	float nitroXForce;

	//El tiempo en el aire del auto
	float airTime;
	//El tiempo desde que está por completo en el aire
	float startAirTime;

	[Header("Umbral para entrar en reserva de fuel")]
	[Range(10, 100)]
	public int thresholLowLevelFuel;

	#endregion

	#region Velocidad/Aceleración

	[Header("Upgrade de velocidad/aceleración")]
	//Variables para regular la velocidad del acelerador y de frenado
	public float reacTimeAccel = 5f;
	public float reacTimeBreak = 5f;
	public float reacSpeedAccel = 1f;
	public float reacSpeedBreak = 1f;

	#endregion

	#region Física del coche

	[Space(10)]
	//Antes de ser centro de masa se comportba como transform para setearse y funcionar como una base
	public Transform centerOfMass;
	//Física de gravedad
	public float divGravity;
	float gravity;
	float totalRotation;
	float deltaRotation;
	Quaternion lastRotation;

	//El número de vueltas de canpana que se hicieron
	public int numOfBackFlips;
	//El tiempo en el aire en el caso de hacer un aterrizaje perfecto
	float airTimeForPerfectLanding;

	//El tiempo para determinar si se hizo un aterrizaje perfecto
	public bool perfectLanding;
	int firstWheelTouchTick;

	//Varables para desactivar los wheelsColliders cuando se sale de la pantalla del top
	public Animator anim;
    public GameObject Ragdoll;
    public GameObject Pilot;
	#endregion

	#region Colisiones

	//El tiempo que tiene que estar en el aire para determinar este momento como un aterrizaje
	float timeBeforeLanding = 1f;

    public bool ragdollIsOn;

	#endregion

	#region Awake/Start/Update/FixedUpdate
	void Awake ()
	{
		// Registration happens in Awake so other components can reach this controller through the
		// singleton from their Start methods.
		SingletonManager.Instance.carController = this;
		// A zero displacement leaves the marker where it is and only copies its position into the
		// Rigidbody centre of mass.
		ResetCenterOfMass (Vector3.zero);
	}
	// Inicía el auto con sus configuraciones
	void Start () 
	{
		myRB = gameObject.GetComponent<Rigidbody> ();
		myRB.velocity = Vector3.zero;
		// Upgrades are applied before fuel is filled and wheels are configured, so maxFuel and the
		// torque and suspension values read next already hold upgraded numbers.
		SingletonManager.Instance.upgradeController.ApplyUpgrade ();
		currentFuel = maxFuel;
		SetUpWheels ();
	}

	void Update ()
	{
		//Aquí descuenta el fuel dependiendo de ciertos parámetros
		SubtractFuel ();
	}

	void FixedUpdate ()
	{
		if(currentWheelsPlace == wheelsPlace.grounded)
		{
			// While grounded, the yaw is snapped to 90 or 270 degrees so the car keeps facing
			// along the track in either direction and never drifts off the 2D plane.
			Vector3 rotation = gameObject.transform.rotation.eulerAngles;
			// El problema es que hay una copiá de estos rotation, y este se setea dentro de los wheels
			rotation.y = (rotation.y > 180f) ? 270 : 90;
			gameObject.transform.rotation = Quaternion.Euler(rotation);
		}
		// The speed cap runs before nitro and road forces are added, so those impulses can exceed
		// maxSpeed for one physics step until the next cap.
		CapSpeed ();

		SetUpWheelsPlace ();
		CheckNitro ();

		//Da una pequeña controlada de la gravedad dependiendo de lo que tan rápido va en direccion de X el auto
		ApplyExtraGravity ();
		ApplyRoadForce();
	}

	#endregion

	#region Funciones para cambiar de estado

	///<summary>Capa la velocidad máxima del auto con cierta conversion</summary>
	void CapSpeed ()
	{
		// Velocity magnitude is in metres per second; it is converted to the chosen display unit
		// before comparing with maxSpeed, so maxSpeed is in MPH or KPH, not m/s.
		float speed = myRB.velocity.magnitude;
		switch (speedType) 
        {
            //Velocidad de millas
		case SpeedType.MPH:
			// 1 m/s is about 2.2369 mph; with maxSpeed 60, the cap is 60 / 2.2369 ≈ 26.8 m/s.
			speed *= 2.2369363f;
            //Valor de la conversion a metros
			if (speed > maxSpeed) 
            {
				// Only the magnitude is clamped; the direction of travel is kept by scaling the
				// normalized velocity.
				myRB.velocity = (maxSpeed / 2.2369363f) * myRB.velocity.normalized;
			}
			break;
            //Velocidad de km
		case SpeedType.KPH:
			// 1 m/s is 3.6 km/h; with maxSpeed 90, the cap is 90 / 3.6 = 25 m/s.
			speed *= 3.6f;
            //Valor de la conversion a metros
			if (speed > maxSpeed) 
            {
				myRB.velocity = (maxSpeed / 3.6f) * myRB.velocity.normalized;
			}
			break;
		}
	}

	///<summary>
	///Esta función sirve para activar las funciones del coche dependiendo el estado que reciba
	///</summary>
	public void SwitchCarState (currentCarState newState)
	{
        //Primero se fija en que estado está
		switch (newState)
		{
            //si el estado es accelerate se va a Accelerate
            case currentCarState.accelerate:
                {
                    //Si no está en el aire
                    if (currentWheelsPlace != wheelsPlace.flying)
                    {
                        //El auto no está dando un salto
						if(myRB.velocity.x>=-.5)
						{
                    		Accelerate ();
						}
						else
						{
							SwitchCarState(currentCarState.braking);
						}
                    }
                    //Si está en el aire
                    else
                    {
                        // In the air the throttle turns into pitch torque, letting the player
                        // rotate the car for flips.
                        myRB.AddTorque (new Vector3 (0, 0, this.torqueOnAir), ForceMode.Acceleration);
                    }
                    break;
                }
            //Los demás casos
            case currentCarState.braking:
                Braking();
                break;

            case currentCarState.reverse:
                {
                    //Si no está en el aire
                    if (currentWheelsPlace != wheelsPlace.flying)
                    {
						// Mirror of the accelerate check: forward speed above 0.5 m/s brakes
						// before reverse throttle is applied.
						if(myRB.velocity.x<=.5)
						{
                    		Reverse();
						}
						else
						{
							SwitchCarState(currentCarState.braking);
						}
                    }
                    else
                    {
                        myRB.AddTorque (new Vector3 (0, 0, -this.torqueOnAir), ForceMode.Acceleration);
                    }
                    break;
                }
            //Los demás casos
            case currentCarState.outOfControl:
                {
                    if (anim)
                    {
                        anim.SetBool("Accelerate", false);
                    }
                    carState = currentCarState.outOfControl;
                    break;
                }

            case currentCarState.idle:
                Braking();
                break;

            case currentCarState.broken:
                carState = currentCarState.broken;
                //Si la gasolina es mayor a 0 se hace la explosión
                if (currentFuel > 0)
                {
                    Explode();
                }
                break;
		}
	}

	///<summary>Función que según el estado del coche acelera</summary>
	public void Accelerate ()
	{
		//Según el tipo de coche y el tipo de manejo se mueve el coche?
		switch (vehicleTypeDrive)
		{
            //Si acelera
		case vehicleType.fourWheels:
			// Coming out of a brake, Braking(true) is called on each wheel before throttle,
			// apparently to release the brake first.
			if(carState == currentCarState.braking)
			{
				BRWheel.Braking(true);
				BLWheel.Braking(true);
				FLWheel.Braking(true);
				FRWheel.Braking(true);
			}

			carState = currentCarState.accelerate;

			///<summary>Variables para traer un valor desde la posición en 0</summary>
			///El momento en el que se acelera, se guarda
			if (!accelerating) 
			{
				startingTime = Time.time;
				accelerating = true;
				reversing = false;
			}

			///<summary> Esta es una fórmula provisional para generar la velocidad con la que se
			///acelera, con diferentes tipo de velocidad, MPH, KPH, etc</summary>
			if (motor < 1) 
			{
				// Throttle ramps linearly from 0 to 1: with reacSpeedAccel 1 and reacTimeAccel 5,
				// motor is 0.2 after 1 s and reaches 1 after 5 s; Lerp clamps it above that.
				float reacSpeed = (Time.time - startingTime) * reacSpeedAccel;
				float percent = reacSpeed / reacTimeAccel;
				motor = Mathf.Lerp (0, 1, percent);
			}
			BRWheel.Accelerate(motor);
			BLWheel.Accelerate(motor);
			FRWheel.Accelerate(motor);
			FLWheel.Accelerate(motor);

			break;

            //Acelera con coche con dos ruedas
		case vehicleType.twoWheels:
			if(carState == currentCarState.braking)
			{
				BRWheel.Braking(true);
				FRWheel.Braking(true);
			}

			carState = currentCarState.accelerate;
			if(anim)
			{
				anim.SetBool ("Accelerate", true);
			}

			///<summary>Variables para traer un valor desde la posición en 0</summary>
			///El momento en el que se acelera, se guarda
			if (!accelerating) 
			{
				startingTime = Time.time;
				accelerating = true;
				reversing = false;
			}

			///<summary> Esta es una fórmula provisional para generar la velocidad con la que se
			///acelera, con diferentes tipo de velocidad, MPH, KPH, etc</summary>
			if (motor < 1) 
			{
				float reacSpeed = (Time.time - startingTime) * reacSpeedAccel;
				float percent = reacSpeed / reacTimeAccel;
				motor = Mathf.Lerp (0, 1, percent);
			}
			BRWheel.Accelerate(motor);
			FRWheel.Accelerate(motor);

			break;
		}
	}

	///<summary>Función que según el estado del coche frena</summary>
	public void Braking ()
	{
		if(anim)
		{
			anim.SetBool ("Accelerate", false);
		}

		switch (vehicleTypeDrive)
		{
		case vehicleType.fourWheels:
			// Idle also routes here, and an idle car keeps its idle state instead of being marked
			// as braking.
			if(carState != currentCarState.idle)
			{
				carState = currentCarState.braking;
			}

			BRWheel.Braking (false);
			BLWheel.Braking (false);
			FLWheel.Braking (false);
			FRWheel.Braking (false);
			break;
		case vehicleType.twoWheels:
			if(carState != currentCarState.idle)
			{
				carState = currentCarState.braking;
			}

			BRWheel.Braking (false);
			FRWheel.Braking (false);
			break;
		}
	}

	///<summary> Función que según el estado del coche reversa</summary>
	public void Reverse ()
	{
		if (anim) 
		{
			anim.SetBool ("Accelerate", false);
		}

		switch (vehicleTypeDrive) 
		{
            //Acelera de reversa
		case vehicleType.fourWheels:	
			if(carState == currentCarState.braking)
			{
				BRWheel.Braking(true);
				BLWheel.Braking(true);
				FLWheel.Braking(true);
				FRWheel.Braking(true);
			}

			carState = currentCarState.reverse;

			///<summary>Variables para traer un valor desde la posición en 0</summary>
			///El momento en el que se acelera, se guarda
			if (!this.reversing) 
			{
				startingTime = Time.time;
				accelerating = false;
				reversing = true;
			}

			///<summary> Esta es una fórmula provisional para generar la velocidad con la que se
			///acelera, con diferentes tipo de velocidad, MPH, KPH, etc</summary>
			if (motor < 1) 
			{
				// Reverse ramps with the brake pair, so reacSpeedBreak and reacTimeBreak govern
				// how fast reverse builds up.
				float reacSpeed = (Time.time - startingTime) * reacSpeedBreak;
				float percent = reacSpeed / reacTimeBreak;
				motor = Mathf.Lerp (0, 1, percent);
			}

			// motor is stored negated, so the next call sees it below 1 and recomputes it; a
			// following Accelerate also sees a value under 1 and starts its ramp again.
			motor *= -1;
			BRWheel.Reverse(motor);
			BLWheel.Reverse(motor);
			FRWheel.Reverse(motor);
			FLWheel.Reverse(motor);

			break;

		case vehicleType.twoWheels:
			if(carState == currentCarState.braking)
			{
				BRWheel.Braking(true);
				FRWheel.Braking(true);
			}

			carState = currentCarState.reverse;

			///<summary>Variables para traer un valor desde la posición en 0</summary>
			///El momento en el que se acelera, se guarda
			if (!this.reversing) 
			{
				startingTime = Time.time;
				accelerating = false;
				reversing = true;
			}

			///<summary> Esta es una fórmula provisional para generar la velocidad con la que se
			///acelera, con diferentes tipo de velocidad, MPH, KPH, etc</summary>
			if (motor < 1) 
			{
				float reacSpeed = (Time.time - startingTime) * reacSpeedBreak;
				float percent = reacSpeed / reacTimeBreak;
				motor = Mathf.Lerp (0, 1, percent);
			}

			motor *= -1;
			BRWheel.Reverse(motor);
			FRWheel.Reverse(motor);

			break;
		}
		
	}

	///<summary> Esta es la función que se ejecuta cuando se acelera al máximo</summary>
	public void StopingMovement ()
	{
		switch (vehicleTypeDrive) 
		{
		case vehicleType.fourWheels:
			BRWheel.StopingMovement ();
			BLWheel.StopingMovement ();
			FRWheel.StopingMovement ();
			FLWheel.StopingMovement ();
			// Both drive flags are cleared so the next accelerate or reverse restarts its ramp
			// from the current time.
			SwitchCarState (currentCarState.outOfControl);
			accelerating = false;
			reversing = false;
			break;
		case vehicleType.twoWheels:
			BRWheel.StopingMovement ();
			FRWheel.StopingMovement ();
			SwitchCarState (currentCarState.outOfControl);
			accelerating = false;
			reversing = false;
			break;
		}
	}

	#endregion

	#region Funciones para las físicas de las ruedas, forma del suelo, posición de las ruedas y gasolina

	///<summary>Esta función recibe la posición de las ruedas</summary>
	void SetUpWheelsPlace ()
	{
		switch (vehicleTypeDrive)
		{
            //En caso de ser de cuatro ruedas
		case vehicleType.fourWheels:
            //Si todas las ruedas no están tocando el suelo
			if (BRWheel.IsGrounded == false && BLWheel.IsGrounded == false && FLWheel.IsGrounded == false && FRWheel.IsGrounded == false)
			{
				if (currentWheelsPlace == wheelsPlace.flying)
				{
					airTime = Time.timeSinceLevelLoad - startAirTime;
					airTimeForPerfectLanding = Time.timeSinceLevelLoad - startAirTime;
				}
				else
				{
					currentWheelsPlace = wheelsPlace.flying;
					startAirTime = Time.timeSinceLevelLoad;
				}
			}
            //En caso de que todas las ruedas sí estén tocando el suelo
			else if (BRWheel.IsGrounded && BLWheel.IsGrounded && FLWheel.IsGrounded && FRWheel.IsGrounded)
			{
                //Sólo en caso de que no haya pasado ningún evento de colisión
				if (currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
				{
					// onLanding is a plain event with no null check, so a landing with no
					// subscriber throws.
					onLanding ();
				}
				currentWheelsPlace = wheelsPlace.grounded;
				airTime = 0;
			} else {
                //Si llegó al suelo se termina la animación
				if (currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
				{
					onLanding ();
					currentWheelsPlace = wheelsPlace.other;
				}
				currentWheelsPlace = wheelsPlace.other;
				airTime = 0;
			}
			break;
            //En caso de ser sólo 2 ruedas
		case vehicleType.twoWheels:
			if (BRWheel.IsGrounded == false && FRWheel.IsGrounded == false)
			{
				if (currentWheelsPlace == wheelsPlace.flying)
				{
					// The jump animation is held back until 1.2 s in the air, after the 1 s
					// landing threshold.
					if(airTime > 1.2f)
					{
						if(anim != null)
						{
							anim.SetBool("Jump",true);
						}
					}
					airTime = Time.timeSinceLevelLoad - startAirTime;
					airTimeForPerfectLanding = Time.timeSinceLevelLoad - startAirTime;
					calculateRotationOnAir ();
				}
				else
				{
					currentWheelsPlace = wheelsPlace.flying;
					startAirTime = Time.timeSinceLevelLoad;
					// The rotation at take-off is the reference for summing flip angles each step
					// while airborne.
					lastRotation = transform.rotation;
				}
			}
			else if (BRWheel.IsGrounded && FRWheel.IsGrounded)
			{
				perfectLanding = false;
				if(anim != null)
				{
					anim.SetBool("Jump",false);
				}

				// Flip count and perfect landing are evaluated before onLanding so listeners see
				// the updated numOfBackFlips and perfectLanding.
				if (currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
				{
					checkIfBackFlip ();
					perfectLanding = airTimeForPerfectLanding > 1 && firstWheelTouchTick == 0;
					onLanding ();
				}

				currentWheelsPlace = wheelsPlace.grounded;

				//Check if its a perfect landing
				if(airTimeForPerfectLanding > 1 && firstWheelTouchTick == 0)
				{
					perfectLanding = true;
					if(numOfBackFlips > 0){
						Invoke("showLabels",2);
					}else{
						Invoke("showLabels",1);
					}
				}
				// If one wheel touched first, the other must follow within 20 ms of tick count to
				// still count as perfect; the short delays keep label timing close to the direct
				// case.
				if(Environment.TickCount - firstWheelTouchTick < 20 && airTimeForPerfectLanding > 1){
					perfectLanding = true;
					if(numOfBackFlips > 0){
						Invoke("showLabels",1.2f);
					}else{
						Invoke("showLabels",.6f);
					}
				}

				// All airborne accumulators are cleared on landing so the next jump starts from
				// zero.
				airTime = 0;
				airTimeForPerfectLanding = 0;
				totalRotation = 0;
				firstWheelTouchTick = 0;
			}
			else
			{
				if (currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
				{
					checkIfBackFlip ();
					perfectLanding = false;
					// The first single-wheel touch stamps the tick count, which the both-wheels
					// branch compares against to allow a near-simultaneous landing.
					firstWheelTouchTick = Environment.TickCount;
					onLanding ();
					currentWheelsPlace = wheelsPlace.other;
				}
				currentWheelsPlace = wheelsPlace.other;
				airTime = 0;
				totalRotation = 0;
			}
			break;
		}
    }

    ///<summary>En este se asignan los valores de las ruedas</summary>
	void SetUpWheels ()
	{
		switch (vehicleTypeDrive)
		{
            //En caso de que sea de cuatro ruedas
		case vehicleType.fourWheels:
			FRWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
			FLWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
			BRWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
			BLWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);

            //En caso de que la transmisión sea de cuatro ruedas
			switch (carWheelDrive) 
			{
			case wheelDrive.total:
				FRWheel.IsWheelWorking = true;
				FLWheel.IsWheelWorking = true;
				BRWheel.IsWheelWorking = true;
				BLWheel.IsWheelWorking = true;
				break;
            //Dos hacia adelante
			case wheelDrive.front:
				FRWheel.IsWheelWorking = true;
				FLWheel.IsWheelWorking = true;
				BRWheel.IsWheelWorking = false;
				BLWheel.IsWheelWorking = false;
				break;
            //Dos hacia atrás
			case wheelDrive.back:
				FRWheel.IsWheelWorking = false;
				FLWheel.IsWheelWorking = false;
				BRWheel.IsWheelWorking = true;
				BLWheel.IsWheelWorking = true;
				break;
			default:
				break;
			}
			break;
            //Caso en el que las ruedas sean de dos ruedas
		case vehicleType.twoWheels:
			FRWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
			BRWheel.SetUpWheel (maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);

			switch (carWheelDrive) 
			{
			case wheelDrive.total:
				FRWheel.IsWheelWorking = true;
				BRWheel.IsWheelWorking = true;
				break;
			case wheelDrive.front:
				FRWheel.IsWheelWorking = true;
				BRWheel.IsWheelWorking = false;
				break;
			case wheelDrive.back:
				FRWheel.IsWheelWorking = false;
				BRWheel.IsWheelWorking = true;
				break;
			default:
				break;
			}
			break;
		}
    }

    ///<summary> Función que resta la gasolina del auto</summary>
	void SubtractFuel ()
	{
        //Sólo funciona durante el juego
		if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing) 
        {
            //Mientras que la cantidad de gasolina sea mayor a 0
			if (currentFuel > 0) 
            {
                //Si la gasolina es menor a la el umbral de gasolina reducirá la distancia visible
                if (currentFuel < maxFuel * thresholLowLevelFuel / 100)
                {
                    onLowFuel();
                }

                //Si sale de control resta cada cierto tiempo
				if (carState == currentCarState.outOfControl) 
                {
					if (Time.time > lastTimeSubFuel + timeSubFuelIdle)
                    {
						currentFuel--;
						lastTimeSubFuel = Time.time;
					}
				} else 
                {
					if (Time.time > lastTimeSubFuel + timeSubFuelMoving) 
                    {
						currentFuel--;
						lastTimeSubFuel = Time.time;
					}
				}
			} else
            {
                // With fuel at zero this is raised every frame while playing; it is a plain event
                // with no null check.
                onLoseByFuel();
			}
		}
	}

    ///<summary> Cuando se acaba el tiempo rellena la gasolina</summary>
	public void RefillFuel ()
	{
		currentFuel = maxFuel;
	}

	#endregion

	#region Funciones de nitro

	///<summary> Este es el método principal pero con duración</summary>
	public void ApplyNitro (float _nitroDuration, float _nitroXForce, bool playParticles = true)
	{
		// CheckNitro compares the end time against Time.time.
		nitroEndTime = _nitroDuration + Time.time;
		nitroXForce = _nitroXForce;
		hasNitro = true;
		if (playParticles) 
		{
			SingletonManager.Instance.particleSystemController.EnableNitro (_nitroDuration);
			SingletonManager.Instance.soundController.PlayNitroSound (_nitroDuration);
		}
	}

	///<summary> Este es el método rapido de nitro</summary>
	public void ApplyNitro (float _nitroXForce, bool playParticles = true)
	{
		// The short form boosts for only 0.1 s, a few physics steps of impulse.
		nitroEndTime = Time.time + 0.1f;
		nitroXForce = _nitroXForce;
		hasNitro = true;
		if(playParticles)
		{
			SingletonManager.Instance.particleSystemController.EnableNitro (0f);
			SingletonManager.Instance.soundController.PlayNitroSound (0f);
		}
	}

	///<summary> Función para revisar cuando terminará el tiempo del nitro</summary>
	void CheckNitro ()
	{
		if (hasNitro) 
		{
			if (Time.time < nitroEndTime) 
			{
				// An impulse is added every physics step until the end time, so the total push
				// grows with both force and duration.
				myRB.AddForce (transform.forward * nitroXForce, ForceMode.Impulse);
			} else
			{
				hasNitro = false;
			}
		}
	}

	#endregion

	#region Físicas del suelo

	///<summary> Función para aplicar una fuerza cuando el auto tiene ruedas en un mismo suelo</summary>
	public void ApplyRoadForce ()
	{
		switch (vehicleTypeDrive)
		{
            //La función principal
		case vehicleType.fourWheels:

            //Las mismas condiciones para las cuatro ruedas
			if (BRWheel.currentGround != null && BLWheel.currentGround != null && FLWheel.currentGround != null && FRWheel.currentGround != null && 

                //Si las variables de los tipos del suelo son del mismo tipo se mueve en la dirección de X
				BRWheel.currentGround.roadType == BLWheel.currentGround.roadType && FLWheel.currentGround.roadType == FRWheel.currentGround.roadType && FLWheel.currentGround.roadType == BRWheel.currentGround.roadType) 
            {
				// The force per road type is read from the forces array by enum index, so that
				// array must have an entry for every roadType value.
				myRB.AddForce (transform.forward * BRWheel.currentGround.forces[(int)BRWheel.currentGround.roadType] 
					* Time.deltaTime, ForceMode.Impulse);
			}
			break;
            //Sólo en caso de que el coche tenga dos ruedas
		case vehicleType.twoWheels:
			if (BRWheel.currentGround != null && FRWheel.currentGround != null)
			{
				if (BRWheel.currentGround.roadType == FRWheel.currentGround.roadType)
				{
					myRB.AddForce (transform.forward * BRWheel.currentGround.forces[(int)BRWheel.currentGround.roadType] 
						* Time.deltaTime, ForceMode.Impulse);
				}
			}
			break;
		}
	}
	#endregion

	#region Gravedad

	///<summary> Esta función sirve para aplicar una fuerza adicional cuando se acelera</summary>
	void ApplyExtraGravity ()
	{
		// Extra downward acceleration grows with horizontal speed: with divGravity 10 and
		// velocity.x 20, it adds 2 m/s² down; divGravity must not be zero.
		gravity = Mathf.Abs (myRB.velocity.x / divGravity);
		myRB.AddForce (Vector3.down * gravity, ForceMode.Acceleration);
	}

	#endregion

	#region Explosión (cuando no hay gasolina y pierde)

	///<summary> Esta función sirve para aplicar una explosión y que las ruedas salgan volando</summary>
	public void Explode () 
	{
		switch (vehicleTypeDrive)
		{
		case vehicleType.fourWheels:
	        SingletonManager.Instance.particleSystemController.Explode();
			// Constraints are cleared so the wrecked body can tumble in all axes.
			myRB.constraints = RigidbodyConstraints.None;

			//Desactiva el wheelCollider
			FRWheel.wheelColl.enabled = false;
			FLWheel.wheelColl.enabled = false;
			BRWheel.wheelColl.enabled = false;
			BLWheel.wheelColl.enabled = false;

			FRWheel.enabled = false;
			FLWheel.enabled = false;
			BRWheel.enabled = false;
			BLWheel.enabled = false;

			//Las 4 ruedas vuelan
			FRWheel.transform.parent = null;
			FLWheel.transform.parent = null;
			BRWheel.transform.parent = null;
			BLWheel.transform.parent = null;

			FRWheel.wheelRigidBody.isKinematic = false;
			FRWheel.wheelRigidBody.useGravity = true;
			FRWheel.wheelMesh.enabled = true;

			FLWheel.wheelRigidBody.isKinematic = false;
			FLWheel.wheelRigidBody.useGravity = true;
			FLWheel.wheelMesh.enabled = true;

			BRWheel.wheelRigidBody.isKinematic = false;
			BRWheel.wheelRigidBody.useGravity = true;
			BRWheel.wheelMesh.enabled = true;

			BLWheel.wheelRigidBody.isKinematic = false;
			BLWheel.wheelRigidBody.useGravity = true;
			BLWheel.wheelMesh.enabled = true;

			break;

		case vehicleType.twoWheels:
			SingletonManager.Instance.particleSystemController.Explode();
			myRB.constraints = RigidbodyConstraints.None;

			FRWheel.wheelColl.enabled = false;
			BRWheel.wheelColl.enabled = false;

			FRWheel.enabled = false;
			BRWheel.enabled = false;

			FRWheel.transform.parent = null;
			BRWheel.transform.parent = null;

			FRWheel.wheelRigidBody.isKinematic = false;
			FRWheel.wheelRigidBody.useGravity = true;
			FRWheel.wheelMesh.enabled = true;

			BRWheel.wheelRigidBody.isKinematic = false;
			BRWheel.wheelRigidBody.useGravity = true;
			BRWheel.wheelMesh.enabled = true;

			break;
		}
	}

	#endregion

	#region Resetear el centro de masa y animaciones del auto

	///<summary> En este método el centro de masa se resetea dependiendo de 
	///cuánto se desplazó del mismo, al centro de la imagen del auto</summary>
	public void ResetCenterOfMass(Vector3 displacement)
	{
		if (centerOfMass) 
		{
			
		// The marker moves by one third of the displacement: a displacement of (3, 0, 0) shifts it
		// 1 unit on x.
		centerOfMass.localPosition = new Vector3(centerOfMass.localPosition.x + displacement.x / 3, centerOfMass.localPosition.y + displacement.y / 3, this.centerOfMass.localPosition.z + displacement.z / 3);
		GetComponent<Rigidbody> ().centerOfMass = centerOfMass.localPosition;
		}
		else
		{
			// Without a marker the centre of mass is set 0.9 units below the origin, keeping the
			// car bottom-heavy.
			GetComponent<Rigidbody> ().centerOfMass = new Vector3(0,-.9f, 0);
		}
	}

	///<summary> Función que calcula la rotación en el aire</summary>
	void calculateRotationOnAir ()
	{
		// Per-step angles are summed without sign, so rocking back and forth also adds to the
		// total.
		deltaRotation = Quaternion.Angle (lastRotation, transform.rotation);
		lastRotation = transform.rotation;
		totalRotation += deltaRotation;

		
	}

	///<summary> Checa la rotación cuando cae</summary>
	void checkIfBackFlip()
	{
		// Flip thresholds leave 40 degrees of slack: over 320 degrees is one flip, over 640 is
		// two, and more rotation still counts as two.
		if (totalRotation > 320)
		{
			if (totalRotation > 640)
			{
				numOfBackFlips = 2;
			}
			else
			{
				numOfBackFlips = 1;
			}
		}
		else
		{
			numOfBackFlips = 0;
		}
	}

	///<summary> Labels en el aire</summary>
	void showLabels(){
		SingletonManager.Instance.guiController.ShowPerfectLandingLabels();
	}

    public float AirTime { get { return airTime; } }

	public float CurrentFuel{get{return currentFuel;} set{currentFuel = value;}}
	public bool HasNitro{get{return hasNitro;}}
	public int backflips{get{return numOfBackFlips;}}

	public void ActiveRagdoll()
	{
		if (Ragdoll)
		{
			GameObject ragdoll = Instantiate(Ragdoll, transform.position, transform.rotation);
			// The force is applied to the first child Rigidbody found, throwing the rider up,
			// forward and out of the play plane.
			ragdoll.GetComponentInChildren<Rigidbody>().AddForce(new Vector3(10000, 10000, -20000));
			Pilot.SetActive(false);
			ragdoll.transform.SetParent(null);
			ragdollIsOn = true;
		}
	}
	#endregion
}

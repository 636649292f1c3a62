/*
 * Simulates a wheeled car on a Rigidbody. Start builds a WheelCollider and two nested graphic
 * objects for each wheel transform, then a gear speed table and engine force limits derived from
 * topSpeed. Each physics step reads the local velocity, checks which kinds of wheel touch the
 * ground, then applies handbrake drag, tyre friction, quadratic drag, engine power, a drive force
 * and a steering rotation, in that order. Each frame recomputes relativeSpeed and the gear and
 * moves the wheel graphics. Input arrives only through the public boost and steer fields, which
 * other components write.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarEngine : MonoBehaviour {

    // Public
    public float boost;
    /// <summary>
    /// Steering input: the front columns turn by steer * maximumTurn degrees, so 0.5 gives 15
    /// degrees, and ApplySteering also rotates the body with it.
    /// </summary>
    public float steer;

    /// <summary>
    /// Half the rendered height of the most recent wheel set up; each collider takes its own value
    /// at creation.
    /// </summary>
    private float wheelRadius;

    // Protected
    protected bool handbrake;
    
    // Publically Editable Variables
    public Transform centerOfMass;
    public Transform[] frontWheels;
    public Transform[] rearWheels;


    // Car Properties that effect gamplay
    public float topSpeed = 50f;
    public float accel = 100;
    public float mobility = 1;
    public float suspensionRange = .1f;
    public float suspensionDamper = 50f;
    public float suspensionSpringFront = 18500f;
    public float suspensionSpringRear = 9000f; 

    /// <summary>
    /// Front wheels are added first, so wheels[0] is a front wheel and its column gives the drive
    /// direction in ApplyBoost.
    /// </summary>
    protected List<Wheel> wheels;

    // Friction and Drag Settings
    private WheelFrictionCurve wfc;
    public int friction = 1000;
    /// <summary>
    /// Scales the quadratic drag per local axis (sideways, up, forward); only x changes at runtime,
    /// through CheckHandbrake.
    /// </summary>
    private Vector3 dragMultiplier = new Vector3(20f, 50f, 10f);
    private float handbrakeXDragFactor = .5f;
    /// <summary>
    /// Start overwrites this with dragMultiplier.x, 20, so the sideways drag moves between 10 with
    /// the handbrake and 20 without.
    /// </summary>
    private float initialDragMultiplierX = 3f;
    private float EngineForceMax, engineForceRear;
    private float[] engineForceValues, gearSpeeds;
    /// <summary>
    /// Exposed through the properties below; CarAudio reads them to set the engine pitch.
    /// </summary>
    protected float relativeEnginePower, relativeSpeed;

    // Internals
    public int numberOfGears = 5;
    /// <summary>
    /// 0 means reverse and is set only while reversing with negative boost; forward gears run from
    /// 1 to numberOfGears.
    /// </summary>
    protected int currentGear = 0;
    protected float currentEnginePower = 0;
    private float resetTimer = 0f;
    private bool canSteer;
    private bool canDrive;
    protected Rigidbody rbody;
    protected Transform tform;
    /// <summary>
    /// World velocity from the previous engine step, used to spot a sudden loss of speed.
    /// </summary>
    private Vector3 rbodyVelocity;
    protected Vector3 relativeVelocity;

    // Constants
    protected int maximumTurn = 30;
    protected int minimumTurn = 10;
    public float TopRearSpeed = 15;
    public float resetTime = 5f;

    // Predeclared Variables for speed
    private int wheelCount;
    private float handbrakeDirection;

    public float RelativeEnginePower
    {
        get
        {
            return relativeEnginePower;
        }
    }
    public float RelativeSpeed
    {
        get
        {
            return relativeSpeed;
        }
    }
    public int CurrentGear
    {
        get
        {
            return currentGear;
        }
    }

    /// <summary>
    /// A subclass that overrides Awake or Start must call the base version, since the rest of the
    /// class needs rbody, tform, the wheel list and the gear tables.
    /// </summary>
    public virtual void Awake()
    {
        rbody = GetComponent<Rigidbody>();
        tform = transform;
    }

    /// <summary>
    /// The list must exist before SetupWheelColliders fills it, and the sideways drag baseline is
    /// captured only after the field initializers have run.
    /// </summary>
    public virtual void Start()
    {
        wheels = new List<Wheel>();
        SetupWheelColliders();
        SetupCenterOfMass();
        SetupGears();
        initialDragMultiplierX = dragMultiplier.x;
        rbodyVelocity = rbody.velocity;
    }

    public virtual void Update()
    {
        relativeVelocity = tform.InverseTransformDirection(rbody.velocity);
        // currentGear / 3 is integer division, so gears 0 to 2 scale by 1 and gears 3 to 5 by 2;
        // at 25 units/s in gear 3 with gear speed 30 this gives about 1.67.
        relativeSpeed = relativeVelocity.z / gearSpeeds[currentGear] * (1 + (currentGear / 3));

        CarIsFlipped();
        UpdateWheelGraphics(relativeVelocity);
        UpdateGear(relativeVelocity);
    }

    public virtual void FixedUpdate()
    {
        relativeVelocity = tform.InverseTransformDirection(rbody.velocity);
        // CalculateState runs first because canDrive and canSteer gate the engine, drive and
        // steering steps below.
        CalculateState();
        CheckHandbrake();
        UpdateFriction(relativeVelocity);
        UpdateDrag(relativeVelocity);

        if (canDrive)
            CalculateEnginePower(relativeVelocity);

        // Runs even when no drive wheel is grounded so the handbrake term still acts; the drive
        // part checks canDrive itself.
        ApplyBoost(canDrive, relativeVelocity);
        ApplySteering(canSteer, relativeVelocity);
    }

    private void SetupWheelColliders()
    {
        // The curve is built once and copied into every collider; UpdateFriction rewrites its
        // values each physics step.
        SetupWheelFrictionCurve();

        foreach (Transform wheelTransform in frontWheels)
        {
            wheels.Add(SetupWheel(wheelTransform, true));
        }

        foreach (Transform wheelTransform in rearWheels)
        {
            wheels.Add(SetupWheel(wheelTransform, false));
        }
    }

    private void SetupWheelFrictionCurve()
    {
        wfc = new WheelFrictionCurve();
        wfc.extremumSlip = 1;
        wfc.extremumValue = 50;
        wfc.asymptoteSlip = 2;
        wfc.asymptoteValue = 25;
        wfc.stiffness = 1;
    }

    private Wheel SetupWheel(Transform wheelTransform, bool isFrontWheel)
    {
        // Builds collider object, WheelGraphic and TireGraphic as a chain of children at the
        // wheel's pose; UpdateWheelGraphics steers the collider object, offsets WheelGraphic and
        // spins TireGraphic.
        GameObject wheel = new GameObject(wheelTransform.name + "Collider");
        wheel.transform.position = wheelTransform.position;
        wheel.transform.rotation = wheelTransform.rotation;
        wheel.transform.parent = tform;

        GameObject graphic = new GameObject("WheelGraphic");
        graphic.transform.position = wheelTransform.position;
        graphic.transform.rotation = wheel.transform.rotation;
        graphic.transform.parent = wheel.transform;

        GameObject tire = new GameObject("TireGraphic");
        tire.transform.position = wheelTransform.position;
        tire.transform.rotation = graphic.transform.rotation;
        tire.transform.parent = graphic.transform;

        WheelCollider wc = wheel.AddComponent<WheelCollider>();
        wc.suspensionDistance = suspensionRange;
        // JointSpring is a struct, so it is edited as a copy and written back; front and rear get
        // separate spring strengths.
        JointSpring js = wc.suspensionSpring;
        if (isFrontWheel)
        {
            js.spring = suspensionSpringFront;
        }
        else
        {
            js.spring = suspensionSpringRear;
        }
        js.damper = suspensionDamper;
        wc.suspensionSpring = js;

        

        Wheel w = new Wheel();
        w.Collider = wc;
        wc.sidewaysFriction = wfc;
        w.WheelGraphic = graphic.transform;
        w.TireGraphic = tire.transform;

        // Each wheel transform needs a Renderer, whose height sets the collider radius.
        wheelRadius = wheelTransform.GetComponent<Renderer>().bounds.size.y / 2;
        w.Collider.radius = wheelRadius;

        // Aligns the collider object with the car body, so steering only has to set its local y
        // angle.
        wc.transform.localRotation = Quaternion.identity;
        if (isFrontWheel)
        {
            w.SteerWheel = true;
            wheel.name = wheelTransform.name + " Steer Column";
        }
        else
        {
            w.DriveWheel = true;
        }

        // The original wheel mesh becomes a child of the tire object and follows its spin and
        // steering.
        wheelTransform.parent = tire.transform;
            return w;
     }

    private void SetupCenterOfMass()
    {
        if (centerOfMass != null)
            rbody.centerOfMass = centerOfMass.localPosition;
    }

    private void SetupGears()
    {
        // One slot per forward gear plus gear 0; with topSpeed 50 and 5 gears the speeds are 10,
        // 10, 20, 30, 40, 50.
        gearSpeeds = new float[numberOfGears+1];
        engineForceValues = new float[numberOfGears+1];

        // arbitrary, but seems to work
        float gearRatio = .2f;

        for (int i = 0; i <= numberOfGears; i++)
        {
            if (i > 1)
            {
                // Gears 0 and 1 share the first step, and each later gear adds another topSpeed *
                // gearRatio, so the top gear reaches topSpeed only when gearRatio * numberOfGears
                // is 1.
                gearSpeeds[i] = (topSpeed * gearRatio) + gearSpeeds[i-1];
            }
            else
            {
                gearSpeeds[i] = topSpeed * gearRatio;
            }

             engineForceValues[i] = SpeedToEnginePower(gearSpeeds[i]);
        }

        // With topSpeed 50 this lands on the table row for speed 50, giving 2500.
        EngineForceMax = SpeedToEnginePower(topSpeed);
        engineForceRear = SpeedToEnginePower(TopRearSpeed);
    }

    protected void CheckHandbrake()
    {
        if (handbrake)
        {
            dragMultiplier.x = (initialDragMultiplierX * handbrakeXDragFactor);
        }
        else
        {
            // Without the handbrake the factor grows by half of itself per second, so recovering
            // from 10 to 20 takes about 1.4 seconds.
            dragMultiplier.x = Mathf.Clamp(dragMultiplier.x + dragMultiplier.x * Time.deltaTime / 2, initialDragMultiplierX * handbrakeXDragFactor, initialDragMultiplierX);
            handbrakeDirection = 0;
        }
    }

    private void CarIsFlipped()
    {
        // A roll angle past 80 degrees either way counts as upside down; the timer restarts as
        // soon as the car rights itself.
        if (tform.localEulerAngles.z > 80 && tform.localEulerAngles.z < 280)
            resetTimer += Time.deltaTime;
        else
            resetTimer = 0;

        if (resetTimer > resetTime)
            FlipCar();
    }

    private void FlipCar()
    {
        // Looking along the current forward with the default world up drops the roll but keeps the
        // heading; the lift and zeroed motion stop the car from tipping straight back.
        tform.rotation = Quaternion.LookRotation(tform.forward);
        tform.position += Vector3.up * .5f;
        rbody.velocity = Vector3.zero;
        rbody.angularVelocity = Vector3.zero;
        resetTimer = 0;
        currentEnginePower = 0;
    }

    private void UpdateWheelGraphics(Vector3 relativeVelocity)
    {
        wheelCount = -1;
        // Ensure Wheelgraphics match raycasts
        foreach (Wheel wheel in wheels)
        {
            wheelCount += 1;
            WheelCollider col = wheel.Collider;
            WheelHit wheelHit = new WheelHit();

            if (col.GetGroundHit(out wheelHit))
            {
                // On the ground the graphic sits along the collider's up axis at the radius plus
                // the contact height measured in collider space.
                wheel.WheelGraphic.localPosition = col.transform.up * (col.radius + col.transform.InverseTransformPoint(wheelHit.point).y);
                wheel.WheelVelo = rbody.GetPointVelocity(wheelHit.point);
                wheel.GroundSpeed = wheel.WheelGraphic.InverseTransformDirection(wheel.WheelVelo);
            }
            else
            {
                // In the air the graphic hangs the full suspension range below the collider.
                wheel.WheelGraphic.position = col.transform.position + (-col.transform.up * suspensionRange);
                
                if (wheel.SteerWheel)
                {
                    wheel.WheelVelo *= .99f;
                }
                else
                {//movement, no air drag                   
                    // Airborne drive wheels keep spinning: with boost 1 the stored velocity grows
                    // 1% per frame, with boost 0 it decays 1%.
                    wheel.WheelVelo *= .99f  + (boost * .02f);
                }

                wheel.GroundSpeed = wheel.WheelGraphic.InverseTransformDirection(wheel.WheelVelo);
            }

            // Evaluate Steers
            if (wheel.SteerWheel)
            {
                Vector3 columnAngles = wheel.WheelGraphic.parent.localEulerAngles;
                columnAngles.y = steer * maximumTurn;
                wheel.WheelGraphic.parent.localEulerAngles = columnAngles;
                // Spin is forward ground speed over radius, in radians per second, turned into
                // degrees per frame; 5 units/s on radius 0.5 gives about 573 degrees per second.
                wheel.TireGraphic.Rotate(Vector3.right * (wheel.GroundSpeed.z / col.radius) * Time.deltaTime * Mathf.Rad2Deg);
            }
            else if (!handbrake && wheel.DriveWheel)
            {
                wheel.TireGraphic.Rotate(Vector3.right * (wheel.GroundSpeed.z / col.radius) * Time.deltaTime * Mathf.Rad2Deg);
            }
        }        

    }

    private void UpdateGear(Vector3 relativeVelocity)
    {
        // Gear 0 only while braking and already rolling backwards.
        if (boost < 0 && relativeVelocity.z < 0)
        {
            currentGear = 0;
            return;
        }

        int gear = 1;
        // Climbs while speed exceeds the gear's speed, stopping at the top gear; with speeds 10,
        // 10, 20, 30, 40, 50 a forward speed of 25 ends in gear 3.
        while (relativeVelocity.z > gearSpeeds[gear] && gear < gearSpeeds.Length-1)
        {
            gear++;
        }

        currentGear = gear;
    }

    private void UpdateDrag(Vector3 relativeVelocity)
    {
        // Each axis gets -v*|v|, so drag grows with the square of speed and always opposes motion.
        Vector3 drag = new Vector3(-relativeVelocity.x * Mathf.Abs(relativeVelocity.x),
                                   -relativeVelocity.y * Mathf.Abs(relativeVelocity.y),
                                   -relativeVelocity.z * Mathf.Abs(relativeVelocity.z));

        Vector3 resultingDrag = Vector3.Scale(dragMultiplier, drag);
        // This branch runs while the sideways factor is below its baseline, during or just after
        // the handbrake.
        if (initialDragMultiplierX > dragMultiplier.x)
        {            
            // At rest the sideways drag is already zero; dividing would give NaN.
            if (relativeVelocity.magnitude > 0)
                resultingDrag.x /= relativeVelocity.magnitude / (topSpeed / (1 + 2 * handbrakeXDragFactor));
            resultingDrag.z *= 1 + Mathf.Abs(Vector3.Dot(rbody.velocity.normalized, tform.forward));
            resultingDrag += rbody.velocity * Mathf.Clamp01(rbody.velocity.magnitude / topSpeed);
        }
        else
        {
            resultingDrag.x *= topSpeed / relativeVelocity.magnitude;
        }

        // Slow sideways sliding uses a linear pull instead: at 2 units/s it is -40, and -60 after
        // the 1.5 scale below.
        if (Mathf.Abs(relativeVelocity.x) < 5 && !handbrake)
            resultingDrag.x = -relativeVelocity.x * 20;

        resultingDrag.x *= 1.5f;
        
        // Scaling by mass makes the drag act like an acceleration, whatever the car weighs.
        rbody.AddForce(tform.TransformDirection(resultingDrag) * rbody.mass * Time.deltaTime);
    }

    private void UpdateFriction(Vector3 relativeVelocity)
    {
        float sidewaysSpeed = Mathf.Abs(relativeVelocity.x);
        float sqForwardSpeed = 0;
        // Mathf.Sign treats 0 as positive, so with boost 0 only rolling backwards adds the squared
        // forward term.
        if (!HaveTheSameSign(relativeVelocity.z, boost))
        {
            sqForwardSpeed = relativeVelocity.z * relativeVelocity.z;
        }
        // Grip falls with sliding and is clamped to friction / 6 in integer division (166 for
        // 1000); at sideways 3 and opposing forward 4 the values are 810 and 620.
        wfc.extremumValue = Mathf.Clamp(friction - ((sidewaysSpeed + sqForwardSpeed) * 10), friction / 6, friction);
        wfc.asymptoteValue = Mathf.Clamp(friction - ((sidewaysSpeed + sqForwardSpeed) * 20), friction / 6, friction);

        float brakeFriction = 0;
        if (boost == 0 && Mathf.Abs(relativeVelocity.z) < 10)
        {
            // Coasting below 10 units/s applies brake torque, 300 at 4 units/s, rising to 500 at
            // rest.
            brakeFriction = 500 - (50 * Mathf.Abs(relativeVelocity.z));
        }

        foreach (Wheel wheel in wheels)
        {
            wheel.Collider.sidewaysFriction = wfc;
            wheel.Collider.forwardFriction = wfc;
            wheel.Collider.brakeTorque = brakeFriction;
        }
    }

    private void CalculateEnginePower(Vector3 relativeVelocity)
    {
        // EnginePower should never pass below 0 as 0 is neutral
        // and the zenith of travel is already calculated in FixedUpdate

        float targetEnginePower = EngineForceMax * currentGear / numberOfGears;
        // Integer division gives 2 in gear 0, 1 in gears 1 and 2, and 0, clamped up to 1, above
        // that.
        float enginePowerConstant = Mathf.Clamp(numberOfGears / (currentGear+2), 1, 3);


        // With the handbrake on, power still builds in gears 0 and 1 while boost is pressed;
        // otherwise it falls by 500 per second.
        if (handbrake)
        {
            if (currentGear < 2 && boost != 0)
                currentEnginePower = Mathf.Clamp(currentEnginePower + ((Time.deltaTime) * accel * enginePowerConstant), -engineForceRear, targetEnginePower);
            else
                currentEnginePower = Mathf.Clamp(currentEnginePower - ((Time.deltaTime) * 500), 0, targetEnginePower);
        }
        else if (boost > 0)
        { // Gas is pressed

            // In gear 0 forward input leaves power unchanged until UpdateGear moves to gear 1.
            if (currentGear > 0)
            {
                currentEnginePower = Mathf.Clamp(currentEnginePower + ((Time.deltaTime) * accel * enginePowerConstant), -engineForceRear, targetEnginePower);
            }
        }
        else if (boost == 0)
        {
            // With no input, power falls by 500 per second to 0.
            currentEnginePower = Mathf.Clamp(currentEnginePower - ((Time.deltaTime) * 500), 0, targetEnginePower);
        }
        else if (boost < 0)
        {
            // Braking while still moving forward removes a deltaTime share of the power each step;
            // once stopped or rolling back it builds reverse power down to -engineForceRear.
            if (relativeVelocity.z > 0)
                currentEnginePower = Mathf.Clamp(currentEnginePower - ((Time.deltaTime) * currentEnginePower), 0, targetEnginePower);
            else
                currentEnginePower = Mathf.Clamp(currentEnginePower - ((Time.deltaTime) * accel), -engineForceRear, 0);
        }

        // If the car was moving and its squared speed fell below half of the previous step's,
        // which means a speed drop of about 29% or more in one step, engine power is cut.
        if (Mathf.Abs(rbodyVelocity.z) > 1) {
            if (Mathf.Abs(rbodyVelocity.sqrMagnitude * .5f) > Mathf.Abs(rbody.velocity.sqrMagnitude)) {
                currentEnginePower = 0;
            }
        }
        rbodyVelocity = rbody.velocity;

        // Set this for everyone to see
        // Gear 0 has no forward target, so reverse power is measured against engineForceRear.
        relativeEnginePower = Mathf.Abs(currentEnginePower / (currentGear > 0 ? targetEnginePower : engineForceRear)) * (1 + (currentGear / 3));
    }

    private void CalculateState()
    {
        // Either flag becomes true when at least one grounded wheel of that kind exists.
        canDrive = false;
        canSteer = false;
        
        for (int i = 0; i < wheels.Count; i++)
        {
            WheelCollider col = wheels[i].Collider;
            if (col.isGrounded)
            {
                if (wheels[i].SteerWheel)
                    canSteer = true;
                if (wheels[i].DriveWheel)
                    canDrive = true;
            }
        }   
    }

    private void ApplyBoost(bool canDrive, Vector3 relativeVelocity)
    {
        float power = 0;

        if (canDrive)
        {
            // Input against the direction of travel gets a strong force; since zero counts as
            // positive, reversing from rest also takes this branch.
            if (boost != 0 && !HaveTheSameSign(boost, relativeVelocity.z))
            {
                power = boost * rbody.mass * 300;
            }
            else if (boost == 0)
            {
                // Coasting gives a small force against the forward motion.
                power = -Mathf.Sign(relativeVelocity.z) * rbody.mass;
            }
            else
            {
                power = currentEnginePower * rbody.mass;
            }

            // Gears 0 and 1 get extra push at low speed: gear 1 at 4 units/s scales by 10 / 5 = 2,
            // and at rest by 10.
            if (currentGear < 2)
                power *= gearSpeeds[currentGear] / (Mathf.Abs(relativeVelocity.z) + 1);
        }
        if (handbrake)
        {
            // The handbrake adds a pull against the forward motion, whether or not a drive wheel
            // is grounded.
            power += -Mathf.Sign(relativeVelocity.z) * rbody.mass;
        }
        // Pushes along the first front wheel's steer column, so the force turns with the steering.
        rbody.AddForce((wheels[0].WheelGraphic.parent.forward) * Time.deltaTime * power);
    }

    private float SpeedToEnginePower(float Speed)
    {
        // Each row pairs a speed with an engine power, and both columns rise; the method inverts
        // this by fitting speed as a parabola of power through three neighbouring rows.
        List<STEP> steps = new List<STEP>() {new STEP (2.236f, 5),
                                            new STEP (3.162f, 10),
                                            new STEP (4.472f, 20),
                                            new STEP (5.916f, 35),
                                            new STEP (7.071f, 50),
                                            new STEP (10, 100),
                                            new STEP (12.247f, 150),
                                            new STEP (14.142f, 200),
                                            new STEP (18.708f, 350),
                                            new STEP (22.36f, 500),
                                            new STEP (27.386f, 750),
                                            new STEP (31.622f, 1000),
                                            new STEP (38.7f, 1500),
                                            new STEP (44.72f, 2000),
                                            new STEP (50, 2500),
                                            new STEP (59.16f, 3500),
                                            new STEP (67.082f, 4500),
                                            new STEP (77.46f, 6000),
                                            new STEP (86.6f, 7500),
                                            new STEP (94.86f, 9000),
                                            new STEP (109.54f, 12000),
                                            new STEP (122.47f, 15000),
                                            };
        // Find step
        int step = 0;
        // Stops at the first row whose speed reaches the input, capped at Count - 2 so the next
        // row exists; speeds past the last rows follow the final parabola.
        while (step < steps.Count-2 && steps[step].Speed < Speed)
            step++;

        // Get parabola for points beginning at last step
        float[] multipliers = GetParabolaMultipliers(steps[step - 1].EnginePower, steps[step - 1].Speed,
                                        steps[step].EnginePower, steps[step].Speed,
                                        steps[step + 1].EnginePower, steps[step + 1].Speed);

        // calc quadratic equation for parabola
        float c = multipliers[2] - Speed;
        // This root lies on the rising side of the fitted curve, so a speed equal to a row, such
        // as 10, gives that row's power, 100.
        float t = Mathf.Sqrt((multipliers[1] * multipliers[1]) - 4 * multipliers[0] * c);
        float r = (t - multipliers[1]) / (2 * multipliers[0]);

        // Round and return
        return Mathf.RoundToInt(r);
    }
    

    // Calculates multipliers in Parabola: y = m[0] * x^2 + m[1] * x + m[2]
    protected float[] GetParabolaMultipliers(float x1, float y1, float x2, float y2, float x3, float y3)
    {
        // Fits the parabola through three points; the x values, engine powers here, must differ or
        // the divisions fail, and the table's all do.
        float[] multipliers = new float[3];

        multipliers[0] = (y3 - ((x3 * (y2 - y1) + x2 * y1 - x1 * y2) / (x2 - x1)))
                         / (x3 * (x3 - x1 - x2) + x1 * x2);

        multipliers[1] = (y2 - y1) / (x2 - x1) - multipliers[0] * (x1 + x2);
        multipliers[2] = (x2 * y1 - x1 * y2) / (x2 - x1) + multipliers[0] * x1 * x2;

        return multipliers;
    }

    private void ApplySteering(bool canSteer, Vector3 relativeVelocity)
    {
        if (canSteer)
        {
            // With steer 1 and maximumTurn 30, magicVariable is 3 / sin 60° ≈ 3.46; at forward
            // speed 10 the coefficient 2.9 clamps to 1.2 for mobility 1, so the body turns about
            // 69 degrees per second around a point 3.46 units to its right.
            if (steer != 0)
            {
                // This next line is a little tricky.
                // It creates a vector perpendicular to the forward vector, which is aligned with
                // the wheels, effectively appying it as if a tank or truck that augments effectiveness of steering wheel.
                //
                // Its magic variable (3f) is achieved by the following formula: 
                // magicVariable = 3 / Sin(90 - (steer * 30));
                // where 3 is distance between wheelVector and it's rotation pivot and 30 is 
                // maximum wheel rotation of 30 degrees.


                float magicVariable = 3f / Mathf.Sin((90f - (steer * maximumTurn)) * (Mathf.Deg2Rad));

                // Another thing here is coefficient modifies steering.
                // It's value is minimal (-1.15f..1.15f) when velocity is 0 and maximum (-1..1 or any other) when velocity is max.
                // This makes oversteering even in normal driving, so when high velocity donning left driver will experience force, pushing him to right and vise versa.
                float coefficient = Mathf.Clamp(relativeVelocity.z / magicVariable, -1f - (mobility / 5), 1f + (mobility / 5));

                // This simple line uses rotation vector to rotate car, which makes it instantly hit maximum x turns per second.
                // The only reason I multiplied steer by mobility is so I'd be able to give gamedesigners ability to choose mobility
                // independently from other factors, so any car could be as aggile as any other, because it may not be acceptable 
                // to make cars lighter in terms of gameplay, for example. Also I want to disclaim that this is mobility parameter
                // here, however it's also used in calculus speed.
                tform.RotateAround(tform.position + (tform.right * magicVariable * steer), tform.up, coefficient * Mathf.Rad2Deg * Time.deltaTime * steer);
                

            }
            // This line makes car somehow lose its traction before finishing the rotation.
            rbody.angularVelocity = new Vector3(rbody.angularVelocity.x, Mathf.Clamp(rbody.angularVelocity.y - rbody.angularVelocity.y / 20, -5f, 5f), rbody.angularVelocity.z);

            // Handbrake turning follows the current yaw rate and flips with the direction of
            // travel.
            if (handbrake)
            {
                //This line rotates car when handbrake is on.
                handbrakeDirection = Mathf.Clamp(rbody.angularVelocity.y*5, -1f, 1f) * Mathf.Sign(relativeVelocity.z);
                // Pivots around the midpoint of frontWheels[0] and [1], so this needs at least two
                // front wheels. Start put them under their tires, so their world positions are used.
                // The turn fades to zero as speed nears topSpeed.
                tform.RotateAround((frontWheels[0].position + frontWheels[1].position) * 0.5f, tform.up, rbody.velocity.magnitude * Mathf.Clamp01(1f -(rbody.velocity.magnitude / topSpeed)) * handbrakeDirection * Time.deltaTime * 5);
            }
        }
    }

    /// <summary>
    /// Zero counts as positive, so 0 and any positive value report the same sign.
    /// </summary>
    private bool HaveTheSameSign(float first, float second)
    {
        return Mathf.Sign(first) == Mathf.Sign(second);
    }

    // Evaluates the softness of turn according to current speed
    private float EvaluateSpeedToTurn(float speed)
    {
        // Turn range falls from maximumTurn at rest to minimumTurn at half topSpeed; at 12.5 with
        // topSpeed 50 it returns 20.
        if (speed > topSpeed / 2)
            return minimumTurn;
        else
        {
            float speedStep = 1 - (speed / (topSpeed / 2));
            return minimumTurn + (speedStep * (maximumTurn - minimumTurn));
        }
    }

    private float EvaluateNormPower(float normPower)
    {
        // Both pieces give 1 at normPower 1; below that the result rises to 10 at 0.
        if (normPower < 1)
        {
            return 10 - (normPower) * 9;
        }
        return 1.9f - normPower * 0.9f;
    }

    // Struct for mapping engine stats
    private struct STEP
    {
        public float Speed;
        public float EnginePower;

        public STEP(float speed, float enginePower)
        {
            Speed = speed;
            EnginePower = enginePower;
        }
    }

    private float GetGearState()
    {
        Vector3 relativeVelocity = tform.InverseTransformDirection(rbody.velocity);

        // The lower bound is the previous gear's speed, or 0 in gear 0.
        float min = currentGear == 0 ? 0 : gearSpeeds[currentGear - 1];
        float max = gearSpeeds[currentGear - (int)min];

        float fin = (((relativeVelocity.z - min) / max) * (1 - (currentGear * 0.1f))) + (currentGear * 0.1f);
        return fin;
    }

    // Wheel
    public class Wheel
    {
        public WheelCollider Collider;
        public Transform WheelGraphic;
        public Transform TireGraphic;
        public bool DriveWheel = false;
        public bool SteerWheel = false;
        public Vector3 LastEmitPosition = Vector3.zero;
        /// <summary>
        /// Holds the time at which the wheel was created.
        /// </summary>
        public float LastEmitTime = Time.time;
        /// <summary>
        /// World velocity at the contact point, kept and decayed while airborne so the tire keeps
        /// turning.
        /// </summary>
        public Vector3 WheelVelo = Vector3.zero;
        public Vector3 GroundSpeed = Vector3.zero;
    }
}

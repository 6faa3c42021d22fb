/*
 * Spins a wheel about its z axis and slows it to a stop that triggers a prize check. The start
 * methods reset speed to the inspector value and arm the spin button. StopSpinning starts a
 * per-frame deceleration at a random rate, and Update calls stop.CheckPrize once speed reaches
 * zero. After delay seconds, spinning is cleared and returnStoper is set.
 */
using UnityEngine;

public class SpinTheWheel : MonoBehaviour
{
    public float delay;
    private float x;
    private float y;
    private float z = 1f;
    public float slowDownSpeed;
    public float speed;
    private float originalSpeed;
    private bool spin;
    private bool slowDown;
    public bool spinning;
    public bool returnStoper;
    public Timer timer;
    public GameObject spinButton;
    public GameObject spinAgainButton;
    public GameObject watchVideoButton;
    public GameObject backBtn;
    public Stoper stop;
    bool freeSkip=false;

    private void Start()
    {
        // Captured from the inspector; both start methods restore speed to this value.
        this.originalSpeed = this.speed;
    }
    private void OnEnable()
    {
    }

    private void Update()
    {
        if (this.spin)
        {
            base.transform.Rotate(this.x, this.y, this.z * this.speed * Time.deltaTime);
        }
        if (this.slowDown)
        {
            // Deceleration is per frame, not per second: speed 500 with slowDownSpeed 1.5 reaches
            // zero on frame 334.
            this.speed -= this.slowDownSpeed;
            if (this.speed <= 0f)
            {
                this.slowDown = false;
                // slowDown is cleared first, so CheckPrize runs once per stop.
                this.stop.CheckPrize();
            }
        }
        if (this.speed < 0f)
        {
            this.speed = 0f;
        }
    }

    public void StartSpinning()
    {
        // Skips a restart while the wheel is still slowing; it proceeds only when speed is zero or
        // still at the original value.
        if (this.speed <= 0f || this.speed == this.originalSpeed)
        {
            this.spinning = true;
            this.spin = true;
            this.speed = this.originalSpeed;
            // Enables the Button at child 2 of spinButton, plus the Button and onPressButton on
            // that child's child 0, so this hierarchy must exist.
            this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().interactable = true;
            this.spinButton.transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = true;
            this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<onPressButton>().enabled = true;
            this.freeSkip=true;
            this.backBtn.SetActive(false);
        }
    }

    public void StartspinningDeley(float deley)
    {
        Invoke("StartSpinning", deley);
    }
    public void StartSpinningWithoutResetTime()
    {
        // Same start, but after 0.02 s and with freeSkip false, so the following StopSpinning does
        // not start the timer.
        Invoke("StartSpinningWithoutResetTimeDeley",0.02f);
    }

    public void StartSpinningWithoutResetTimeDeley()
    {

        if (this.speed <= 0f || this.speed == this.originalSpeed)
        {
            this.spinning = true;
            this.spin = true;
            this.speed = this.originalSpeed;
            this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().interactable = true;
            this.spinButton.transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = true;
            this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<onPressButton>().enabled = true;
            this.freeSkip=false;
            this.backBtn.SetActive(false);
        }
    }

    public void StopSpinning()
    {
        Invoke("Delay", this.delay);
        if(freeSkip)
        {
            timer.StartCounting();
        }
        this.slowDown = true;
        // Overwrites the inspector value with a rate between 1 and 1.7.
        this.slowDownSpeed = UnityEngine.Random.Range(1f, 1.7f);
        this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().interactable = false;
        this.spinButton.transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
        this.spinButton.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<onPressButton>().enabled = false;
    }

    private void Delay()
    {
        this.spinning = false;
        this.returnStoper=true;
    }
}

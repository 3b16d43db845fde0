/*
 * Splits a total amount over canister objects and animates a slider toward the collected total.
 * Awake divides amount evenly across canisters. AssignAmount raises the target and picks a rate
 * that closes the gap in fillSpeed seconds, and Update applies that rate each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionManager : MonoBehaviour
{
    public Slider displaySlider;
    private float currentAmount;
    private float actualAmount;
    private float fillSpeed = 2.0f;
    private float fillAmount;
    public GameObject[] canisters;
    public float amount;

    void Awake()
    {
        if (canisters.Length != 0)
        {
            AssignCanisterAmount();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateSliderDisplay();

    }

    void UpdateSliderDisplay()
    {
        if (actualAmount < currentAmount)
        {
            actualAmount += fillAmount * Time.deltaTime;
        }
        displaySlider.value = actualAmount;
    }

    void AssignCanisterAmount()
    {
        // Example: an amount of 30 over 3 canisters gives each canister 10.
        float newAmt = amount / canisters.Length;

        foreach (GameObject g in canisters)
        {
            g.GetComponent<CanisterBehaviour>().amount = newAmt;
        }
    }

    public void AssignAmount(float amt)
    {
        currentAmount += amt;
        // Example: with 0 shown and 10 collected, fillAmount is 10 / 2 = 5 per second, so the
        // slider reaches 10 in about two seconds.
        fillAmount = (currentAmount - actualAmount) / fillSpeed;
    }

    public void RemoveCanister(GameObject go)
    {
        Destroy(go);
    }




}

/*
 * Shows the inspector-set price of a rentable upgrade on a child price label, and Purchase writes
 * the upgrade, rent time and price to the log. Awake finds the label under the "button" child so
 * that Start can fill it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaddieItemShop : MonoBehaviour {
    public enum Upgrade {
        Dog,
        Twitter,
        Fairy
    }
    public enum RentTime {
        Day,
        Week,
        Month,
        Forever
    }

    public Upgrade upgrade;
    public RentTime rentTime;
    public float price;
    private Text priceLabel;

    private void Awake() {
        Transform buttonObj = transform.Find("button");
        priceLabel = buttonObj.Find("price").GetComponent<Text>();
    }
    private void Start() {
        priceLabel.text = price.ToString();
    }

    public void Purchase() {
        Debug.Log(string.Format("trying to purchase upgrade {0} for rent time {1} for {2} money", upgrade, rentTime, price));
    }
}

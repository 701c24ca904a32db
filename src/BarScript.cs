using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar, health or XP, that fills its image with Value over MaxValue.
/// </summary>
public class BarScript : MonoBehaviour {

    public Image content;
    private float maxValue, value;

    public float MaxValue {
        get { return maxValue; }
        set { maxValue = value; Fill(); }
    }

    public float Value {
        get { return value; }
        set { this.value = value; Fill(); }
    }

    private void Fill() {
        content.fillAmount = value / maxValue;
    }
}

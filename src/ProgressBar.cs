using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar whose fill shows Value out of MaxValue: 30 of 120 fills a quarter.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Image fillImage;

    private float _value;
    private float _maxValue = 1f;

    public float Value
    {
        get { return _value; }
        set
        {
            _value = value;
            UpdateFill();
        }
    }

    public float MaxValue
    {
        get { return _maxValue; }
        set
        {
            _maxValue = value;
            UpdateFill();
        }
    }

    private void UpdateFill()
    {
        float fill = 0f;
        if (_maxValue > 0f)
        {
            fill = Mathf.Clamp(_value / _maxValue, 0f, 1f);
        }
        fillImage.fillAmount = fill;
    }
}

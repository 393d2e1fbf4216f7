/*
 * Wraps a value and calls OnChangeValue with the new value on each SetValue, even when it equals
 * the old one.
 */
using UnityEngine;

[System.Serializable]
public class ValueCustom<T>
{

    [SerializeField]
    public T value;
    [SerializeField]
    public void SetValue(T newValue)
    {
        value = newValue;
        if (OnChangeValue!=null)
        {
            OnChangeValue(value);
        }
    }
    public ChangeValue OnChangeValue;
    ~ValueCustom()
    {
    }
    public delegate void ChangeValue(T newValue);
}

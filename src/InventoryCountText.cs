/*
 * Shows one inventory count. While enabled, it listens for "UPDATE_INVENTORY_" plus the
 * upper-cased variableName, with data shaped "id|changed|count". It raises onUpdated with the
 * changed value and the count. It writes the count to the label only when the id matches
 * variableName, ignoring case.
 */
using UnityEngine;
using TMPro;
using com.ootii.Messages;
using System;

public class InventoryCountText : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textMesh;

    [SerializeField]
    private string variableName;

    [Serializable]
    public class UpdateInventoryEvent : UnityEngine.Events.UnityEvent<int, int> { }
    public UpdateInventoryEvent onUpdated;

    private void Start()
    {
    }

    private void OnEnable()
    {
        MessageDispatcher.AddListener("UPDATE_INVENTORY_" + variableName.ToUpper(), UpdateValues, true);
    }

    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("UPDATE_INVENTORY_" + variableName.ToUpper(), UpdateValues);
    }

    public void UpdateText(string varName, int value)
    {
        if (varName.ToUpper() != variableName.ToUpper())
        {
            return;
        }
        UpdateText(value);
    }

    public void UpdateText(int value)
    {
        textMesh.text = value.ToString();
    }

    public void UpdateValues(IMessage message)
    {
        string itemIdChangedValueCount = (string)message.Data;
        Debug.Log("UpdateValues 0: " + itemIdChangedValueCount);
        // For "gem|0|5", as sent by WorldVariableLink.UpdateInventory, onUpdated receives (0, 5)
        // and the label shows "5". Data with fewer than three parts, or non-numeric parts, throws.
        string[] givenValues = itemIdChangedValueCount.Split('|');
        string varString = givenValues[0];
        int changedValue = int.Parse(givenValues[1]);
        int countValue = int.Parse(givenValues[2]);

        if (onUpdated != null)
        {
            onUpdated.Invoke(changedValue, countValue);
        }

        Debug.Log("UpdateValues: " + countValue);
        UpdateText(varString, countValue);
    }
}

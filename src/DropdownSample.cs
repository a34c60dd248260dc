/*
 * When the button is clicked, shows both dropdowns' selected indices in a label. If the
 * placeholder dropdown still reads -1, it shows an error instead, and only that dropdown is
 * checked.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder, dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        text.text = dropdownWithPlaceholder.value > -1 ?
            "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value :
            "Error: Please make a selection";
    }
}

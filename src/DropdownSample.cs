/*
 * Shows, on a button click, the values of two dropdowns in a text field, or an error message when
 * the placeholder dropdown's value is below zero.
 */
using TMPro;
using UnityEngine;

public class DropdownSample: MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI text;

  [SerializeField]
  private TMP_Dropdown dropdownWithoutPlaceholder;

  [SerializeField]
  private TMP_Dropdown dropdownWithPlaceholder;

  public void OnButtonClick() =>
    text.text = dropdownWithPlaceholder.value > -1 ?
      $"Selected values:\n{dropdownWithoutPlaceholder.value.ToString()} - {dropdownWithPlaceholder.value.ToString()}" :
      "Error: Please make a selection";
}

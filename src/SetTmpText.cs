/*
 * Forwards a string to the assigned TextMeshPro component.
 */
using UnityEngine;
using TMPro;

public class SetTmpText : MonoBehaviour
{
   public TextMeshPro tmpComponent;

   public void SetText(string value)
   {
      tmpComponent.text = value;
   }
}

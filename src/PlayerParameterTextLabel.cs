/*
 * Copies one entry of the shared PlayerInformationText.textData array, picked by index, into this
 * object's Label.
 */
using UnityEngine;

public class PlayerParameterTextLabel : MonoBehaviour 
{
    private Label label;

    public PlayerInformationText.labelIndex index;

    public void ShowTheLabel(GameObject player)
    {
        label = GetComponent<Label>();
        label.Text = PlayerInformationText.textData[(int)index];
    }
}

/*
 * Shows the current biom as UI text: OnBiomChanged, a handler taking BiomChecker's event
 * arguments, writes the biom's string form into the required Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BiomDisplayText : MonoBehaviour {

    Text text;

    BiomChecker connectedChecker;

    void Awake()
    {
        text = GetComponent<Text>();
    }

	void Update () {
		
	}

    void OnBiomChanged(object obj, BiomChecker.BiomChangedArgs args)
    {
        text.text = args.currentBiom.ToString();
    }
}

using UnityEngine;
using System.Collections;

public enum ChavoCharacters {
	Chavo,
	Quico,
	Nono,
	Popis
}

public enum Expressions {
	Sonrisa,
	Festejo,
	Trizteza,
	Comiendo1,
	Comiendo2,
	Dolor,
	Enchilado
}

// Puts an expression on a character's face: the face material of each character (shared by its models in the scene)
// takes the texture of that expression.
public class FaceChanger : MonoBehaviour {
	public Material[] faceMaterials = new Material[4];
	public Texture2D[] chavoFaces;
	public Texture2D[] quicoFaces;
	public Texture2D[] nonoFaces;
	public Texture2D[] popisFaces;
	[HideInInspector]
	public Expressions[] currentExpression = new Expressions[4];
	private int[] changes = new int[4];

	public void ChangeExpressionTo(ChavoCharacters character, Expressions expression) {
		changes[(int)character]++;
		SetFace(character, expression);
	}

	// The expression lasts the given time, then the face smiles again.
	public void ChangeExpressionTo(ChavoCharacters character, Expressions expression, float time) {
		ChangeExpressionTo(character, expression);
		StartCoroutine(DoBackToSmile(character, changes[(int)character], time));
	}

	IEnumerator DoBackToSmile(ChavoCharacters character, int change, float time) {
		yield return new WaitForSeconds(time);
		if (changes[(int)character] == change)
			SetFace(character, Expressions.Sonrisa);
	}

	private void SetFace(ChavoCharacters character, Expressions expression) {
		int c = (int)character;
		currentExpression[c] = expression;
		Texture2D[] faces = c == 0 ? chavoFaces : c == 1 ? quicoFaces : c == 2 ? nonoFaces : popisFaces;
		if (faceMaterials[c] != null && faces != null && (int)expression < faces.Length)
			faceMaterials[c].mainTexture = faces[(int)expression];
	}
}

using UnityEngine;

/// <summary>
/// The word that letter bonuses spell, on the object named "word": each letter bonus carries a
/// letter not yet collected; collecting every letter completes the word, pays Logic.WordCollected
/// and starts the word again. letters (optional) are the word's letter sprites in order, lit when
/// collected.
/// </summary>
public class Word : MonoBehaviour {
    public string word = "LIGHT";
    public LetterAnimation[] letters;
    public float passiveAlpha = 0.3f;

    bool[] collected;

    bool[] Collected {
        get {
            if (collected == null || collected.Length != word.Length) {
                collected = new bool[word.Length];
            }
            return collected;
        }
    }

    void Update() {
        if (letters == null) {
            return;
        }
        for (int i = 0; i < letters.Length && i < Collected.Length; i++) {
            letters[i].alpha = Collected[i] ? 1f : passiveAlpha;
        }
    }

    public char GetPassiveLetter() {
        string passive = string.Empty;
        for (int i = 0; i < word.Length; i++) {
            if (!Collected[i]) {
                passive += word[i];
            }
        }
        if (passive.Length == 0) {
            passive = word;
        }
        return passive[Random.Range(0, passive.Length)];
    }

    public void CollectedLetter(char letter) {
        for (int i = 0; i < word.Length; i++) {
            if (!Collected[i] && char.ToUpperInvariant(word[i]) == char.ToUpperInvariant(letter)) {
                Collected[i] = true;
                SoundManager.main.PlayWord();
                if (System.Array.IndexOf(Collected, false) < 0) {
                    collected = null;
                    SoundManager.main.PlayWordCompleted();
                    Logic.main.WordCollected();
                }
                return;
            }
        }
    }
}

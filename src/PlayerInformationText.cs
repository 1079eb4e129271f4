/*
 * Builds the label strings for the player information screen from TextDataManager keys into the
 * shared static textData array, indexed by labelIndex. SetTextData must run before any read; until
 * then every entry is null. The three parameter entries hold five labels each, one per line: the
 * goalkeeper list and the left and right field-player columns. The remaining entries are single
 * labels for skill, level, EXP, points and max level.
 */
using UnityEngine;

/**
* Player Information
* 選手情報画面で使うラベルのテキストを保持するクラス
*/
public class PlayerInformationText : MonoBehaviour {

    // 各ラベルのIndex
    public enum labelIndex
    {
        /// <summary>
        /// Values run 0 to 7 and are used directly as textData indices.
        /// </summary>
        GK_PARAMS = 0,
        FP_PARAMS_L,
        FP_PARAMS_R,
        SKILL,
        LEVEL,
        EXP,
        PT,
        LEVEL_MAX,
    }
    /// <summary>
    /// Ten slots, but labelIndex only reaches 7, so slots 8 and 9 stay null.
    /// </summary>
    public static string[] textData = new string[10];

    // 1つ1つテキストリソースからもってくるのをやめ、テキストを最初に作っておく
    public static void SetTextData()
    {
        // Each call rebuilds every entry from TextDataManager, replacing the strings built before.
        textData[(int)labelIndex.GK_PARAMS] = TextDataManager.Change("C_SELFTRAINING_LABEL_JUMP") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_TOUGHNESS") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_SAVING") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_STAMINA") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_DEFENSE");
        textData[(int)labelIndex.FP_PARAMS_L] = TextDataManager.Change("C_SELFTRAINING_LABEL_KICK") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_HEADING") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_SPEED") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_TOUGHNESS") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_STAMINA");
        textData[(int)labelIndex.FP_PARAMS_R] = TextDataManager.Change("C_SELFTRAINING_LABEL_DECISION") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_ASIST") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_CONTROLL") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_DEFENSE") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_COMMAND");
        textData[(int)labelIndex.SKILL] = TextDataManager.Change("C_SELFTRAINING_LABEL_SKILL");
        textData[(int)labelIndex.LEVEL] = TextDataManager.Change("C_SELFTRAINING_LABEL_LV");
        textData[(int)labelIndex.EXP] = TextDataManager.Change("C_SELFTRAINING_LABEL_EXP");
        textData[(int)labelIndex.PT] = TextDataManager.Change("C_SELFTRAINING_LABEL_PT");
        textData[(int)labelIndex.LEVEL_MAX] = TextDataManager.Change("C_SELFTRAINING_LABEL_LVMAX");
    }
}

/*
 * Builds the translated objective lines for the current level, taken from the scene's
 * PersistantGameData found on Awake. Each level from 1 to 10 maps to three or four keys named
 * nivelN_objM that pass through LanguageHandler.Translate, so a missing entry shows as its key.
 * Any other level number yields an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObjectives : MonoBehaviour
{

  private PersistantGameData persistantGameData;

  void Awake()
  {
    // Looked up once here. GetObjectives reads this field, so it must not be called before Awake.
    persistantGameData = FindObjectOfType(typeof(PersistantGameData)) as PersistantGameData;
  }

  public List<string> GetObjectives()
  {
    // Levels 1, 2 and 5 list three objectives, and the others up to 10 list four. For example,
    // nivelJogo 3 returns the translations of nivel3_obj1 through nivel3_obj4.
    switch (persistantGameData.nivelJogo)
    {

      case 1:
        return new List<string> { LanguageHandler.Translate("nivel1_obj1"), LanguageHandler.Translate("nivel1_obj2"), LanguageHandler.Translate("nivel1_obj3") };

      case 2:
        return new List<string> { LanguageHandler.Translate("nivel2_obj1"), LanguageHandler.Translate("nivel2_obj2"), LanguageHandler.Translate("nivel2_obj3") };

      case 3:
        return new List<string> { LanguageHandler.Translate("nivel3_obj1"), LanguageHandler.Translate("nivel3_obj2"), LanguageHandler.Translate("nivel3_obj3"), LanguageHandler.Translate("nivel3_obj4") };

      case 4:
        return new List<string> { LanguageHandler.Translate("nivel4_obj1"), LanguageHandler.Translate("nivel4_obj2"), LanguageHandler.Translate("nivel4_obj3"), LanguageHandler.Translate("nivel4_obj4") };

      case 5:
        return new List<string> { LanguageHandler.Translate("nivel5_obj1"), LanguageHandler.Translate("nivel5_obj2"), LanguageHandler.Translate("nivel5_obj3") };

      case 6:
        return new List<string> { LanguageHandler.Translate("nivel6_obj1"), LanguageHandler.Translate("nivel6_obj2"), LanguageHandler.Translate("nivel6_obj3"), LanguageHandler.Translate("nivel6_obj4") };

      case 7:
        return new List<string> { LanguageHandler.Translate("nivel7_obj1"), LanguageHandler.Translate("nivel7_obj2"), LanguageHandler.Translate("nivel7_obj3"), LanguageHandler.Translate("nivel7_obj4") };

      case 8:
        return new List<string> { LanguageHandler.Translate("nivel8_obj1"), LanguageHandler.Translate("nivel8_obj2"), LanguageHandler.Translate("nivel8_obj3"), LanguageHandler.Translate("nivel8_obj4") };

      case 9:
        return new List<string> { LanguageHandler.Translate("nivel9_obj1"), LanguageHandler.Translate("nivel9_obj2"), LanguageHandler.Translate("nivel9_obj3"), LanguageHandler.Translate("nivel9_obj4") };

      case 10:
        return new List<string> { LanguageHandler.Translate("nivel10_obj1"), LanguageHandler.Translate("nivel10_obj2"), LanguageHandler.Translate("nivel10_obj3"), LanguageHandler.Translate("nivel10_obj4") };

      default:
        // Level 0, negative levels and levels above 10 return an empty list rather than an error.
        return new List<string> { };
    }
  }
}

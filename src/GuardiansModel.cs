using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The three coloured guardians, the active list that the turn slots read, and their saved state.
/// When it wakes it reads the Guardians file back, so a restarted game fights with what was saved.
/// </summary>
public class GuardiansModel : MonoBehaviour
{
    public Guardian blueGuardian = new Guardian { guardianColor = GuardiansColors.blue };
    public Guardian yellowGuardian = new Guardian { guardianColor = GuardiansColors.yellow };
    public Guardian greenGuardian = new Guardian { guardianColor = GuardiansColors.green };
    /// <summary>Three slots indexed by TurnIndex, each a colour's guardian or an empty one of colour none.</summary>
    public List<Guardian> Guardians = new List<Guardian> { new Guardian(), new Guardian(), new Guardian() };
    public List<GameObject> Projectiles = new List<GameObject>();
    public bool isUnlockingGuardian = false;
    /// <summary>Set by the unlock screen.</summary>
    public Guardian lastUnlockedGuardian;

    void Awake()
    {
        PlayerPrefsManager.LoadAllFromFile(Files.Guardians);
        foreach (Guardian guardian in new Guardian[] { blueGuardian, yellowGuardian, greenGuardian })
        {
            guardian.isEnabled = PlayerPrefsManager.GetBoolInMemory(Key(GuardiansModelSave.isEnabled, guardian), Files.Guardians);
            guardian.ammo = PlayerPrefsManager.GetIntInMemory(Key(GuardiansModelSave.ammo, guardian), Files.Guardians);
            guardian.guardianNumber = PlayerPrefsManager.GetIntInMemory(Key(GuardiansModelSave.guardianNumber, guardian), Files.Guardians);
            guardian.attackDamage = PlayerPrefsManager.GetIntInMemory(Key(GuardiansModelSave.attackDamage, guardian), Files.Guardians);
            if (guardian.isEnabled)
            {
                AddToActiveGuardiansList(guardian);
            }
        }
    }

    public Guardian GetActiveGuardianByColor(GuardiansColors guardianColor)
    {
        return Guardians.Find(x => x.guardianColor == guardianColor);
    }

    /// <summary>Puts the guardian into the first empty slot.</summary>
    public void AddToActiveGuardiansList(Guardian guardian)
    {
        Guardians[Guardians.FindIndex(x => x.guardianColor == GuardiansColors.none)] = guardian;
    }

    public void SaveModelData()
    {
        foreach (Guardian guardian in new Guardian[] { blueGuardian, yellowGuardian, greenGuardian })
        {
            PlayerPrefsManager.StoreBoolInMemory(Key(GuardiansModelSave.isEnabled, guardian), guardian.isEnabled, Files.Guardians);
            PlayerPrefsManager.StoreIntInMemory(Key(GuardiansModelSave.ammo, guardian), guardian.ammo, Files.Guardians);
            PlayerPrefsManager.StoreIntInMemory(Key(GuardiansModelSave.guardianNumber, guardian), guardian.guardianNumber, Files.Guardians);
            PlayerPrefsManager.StoreIntInMemory(Key(GuardiansModelSave.attackDamage, guardian), guardian.attackDamage, Files.Guardians);
        }
    }

    // Keyed as ScheduleBlowUpGuardian keys them: the field's name, then the colour's.
    static string Key(GuardiansModelSave field, Guardian guardian)
    {
        return field.ToString() + guardian.guardianColor.ToString();
    }
}

/*
 * Gives lazy, cached static access to one Database asset holding level configs, loaded from
 * Resources by the name Database.
 */
using System.Collections.Generic;
using Foundation.Databinding;
using UnityEngine;

[CreateAssetMenu(fileName = "Database")]
public class Database : ObservableScriptableObject {

    public List<NewLevelConfig> LevelConfigs;

	private static Database _instance;
	public static Database instance => TouchInstance();

    /// <summary>
    /// Loads on first access only; a missing asset throws instead of returning null, and later
    /// calls reuse the cached instance.
    /// </summary>
    private static Database TouchInstance() {
        if (_instance == null) {
            var instance = Resources.Load<Database>("Database");

            if (instance == null) {
                throw new System.NullReferenceException("Não foi possivel encontrar o asset 'Database' na pasta Resources");
            }

            _instance = instance;
        }

        return _instance;
    }
}

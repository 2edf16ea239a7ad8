/*
 * Weighted spawn entries for rows and their cannons. GetCannonSpawningDataByCannonType returns the
 * first cannon entry of a given type, or null when there is none.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class CannonSpawningData {

    public CannonType type;
    public int priority;
}

[System.Serializable]
public class RowSpawningData {

    public RowType type;
    public int priority;
    public int cannons;

    public List<CannonSpawningData> cannonSpawningData;

    public CannonSpawningData GetCannonSpawningDataByCannonType(CannonType cannonType) {
        return (from data in cannonSpawningData where data.type == cannonType select data).FirstOrDefault();
    }
}

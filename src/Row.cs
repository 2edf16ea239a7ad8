/*
 * Describes one row of the level: its type, height, cannons and collectable. The cannon list mixes
 * real cannons with obstacles and chests. The Cannons and Obstacles properties split that list and
 * build a new list on every read. Init copies another row, builds a fresh Cannon for each source
 * cannon, and always clears the collectable.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Row
{
    #region Fields

    public int index;

    public RowType type;

    public List<Cannon> cannons = new List<Cannon> { };

    public bool isActive = true;

    public int yPosition;

    public CollectableType collectableType;

    #endregion // Fields

    #region Properties

    #region Non Static

    /// <summary>
    /// Tests the point one cannon spacing above the row's own height against the camera.
    /// </summary>
    public bool IsVisible => CameraController.Instance.IsVisible(new UnityEngine.Vector3(0, yPosition + Config.Instance.yDistanceBetweenCannons, 0));

    public List<Cannon> Cannons => cannons.Where(cannon => ((cannon.cannonType != CannonType.Obstacle) && (cannon.cannonType != CannonType.Chest))).ToList();

    public List<Cannon> Obstacles => cannons.Where(cannon => ((cannon.cannonType == CannonType.Obstacle) || (cannon.cannonType == CannonType.Chest))).ToList();

    public bool HasRotationCannons => cannons.Any(cannon => DataSystem.Instance.IsRotationCannon(cannon.cannonType));

    public bool HasCollectables => !(collectableType == CollectableType.None);

    public bool IsOneCannonRow => DataSystem.Instance.IsOneCannonRowType(type);

    public bool IsTwoCannonRow => (type == RowType.X2RandomCannons);

    /// <summary>
    /// True when every cannon is static or an obstacle, which includes an empty list; a chest makes
    /// it false.
    /// </summary>
    public bool HasOnlyOneStaticCannon => !cannons.Any(cannon => ((cannon.cannonType != CannonType.Obstacle) && (cannon.cannonType != CannonType.Static)));

    #endregion // Non Static

    #endregion // Properties

    #region // Builts    

    public void Init(Row row)
    {
        index = row.index;

        type = row.type;

        cannons = row.cannons;

        // A new list, so rows built by Init never share list membership with the source row.
        cannons = new List<Cannon>();

        row.cannons.ForEach(cannon =>
        {
            Cannon newCannon = new Cannon();

            newCannon.Init(cannon);

            cannons.Add(newCannon);
        });

        yPosition = row.yPosition;

        isActive = row.isActive;

        collectableType = CollectableType.None;
    }

    #endregion // Builts
}

/*
 * Spawns and clears the collectables that sit between rows of cannons. Init builds one pool per
 * collectable type. Spawn pops an object from the matching pool and places it at the x of a random
 * cannon in the row, half the configured row spacing below the row's y. Hiding works either per
 * type, through each collectable's own Hide, or per row, by matching an active object's y against
 * that same computed position. Init must run before any other method, because every path reads the
 * pools.
 */
using System.Linq;
using UnityEngine;

public class CollectablesController : BaseMonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject helmetPrefab;
    [SerializeField] private GameObject keyPrefab;
    [SerializeField] private GameObject bombPrefab;
    [SerializeField] private GameObject tBombPrefab;

    #endregion

    #region Private Variables

    private GameObjectPool coinPool;
    private GameObjectPool helmetPool;
    private GameObjectPool keyPool;
    private GameObjectPool bombPool;
    private GameObjectPool tBombPool;
    private Play play;

    #endregion

    #region Public Methods

    public void Init(Play play)
    {
        this.play = play;
        coinPool = new GameObjectPool("Coins", coinPrefab, 3, transform);
        helmetPool = new GameObjectPool("Helmets", helmetPrefab, 3, transform);
        keyPool = new GameObjectPool("Keys", keyPrefab, 3, transform);
        bombPool = new GameObjectPool("Bombs", bombPrefab, 2, transform);
        tBombPool = new GameObjectPool("TBombs", tBombPrefab, 2, transform);
    }

    /// <summary>
    /// Showing only clears whatever is still out from earlier; new collectables appear through
    /// Spawn.
    /// </summary>
    public override void Show()
    {
        Hide();
    }

    public void Spawn(Row row)
    {
        switch (row.collectableType)
        {
            case CollectableType.Coin:
                ShowCollectableController(coinPool.PopObject().GetComponent<CollectableController>(), row);
                break;
            case CollectableType.Helmet:
                // While the golden helmet multiplier is on, no helmet is spawned and that row gets
                // no collectable.
                if (!play.goldenHelmetMultiplier)
                {
                    ShowCollectableController(helmetPool.PopObject().GetComponent<CollectableController>(), row);
                }
                break;
            case CollectableType.Key:
                ShowCollectableController(keyPool.PopObject().GetComponent<CollectableController>(), row);
                break;
            case CollectableType.Bomb:
                ShowCollectableController(bombPool.PopObject().GetComponent<CollectableController>(), row);
                break;
            case CollectableType.TBomb:
                ShowCollectableController(tBombPool.PopObject().GetComponent<CollectableController>(), row);
                break;
        }
    }

    public override void Hide()
    {
        Hide(CollectableType.Coin);
        Hide(CollectableType.Helmet);
        Hide(CollectableType.Key);
        Hide(CollectableType.Bomb);
        Hide(CollectableType.TBomb);
    }

    public void Hide(Row row)
    {
        // Matching uses exact float equality with the y that ShowCollectableController sets from
        // the same expression. Only the first match in each pool is turned off, and it is
        // deactivated directly, without the collectable's Hide or a collision effect.
        var coinGameObject = coinPool.ActiveObjects.FirstOrDefault(obj => obj.transform.position.y == GetYPosition(row));
        if (coinGameObject != null)
        {
            coinGameObject.SetActive(false);
        }

        var helmetGameObject = helmetPool.ActiveObjects.FirstOrDefault(obj => obj.transform.position.y == GetYPosition(row));
        if (helmetGameObject != null)
        {
            helmetGameObject.SetActive(false);
        }

        var keyGameObject = keyPool.ActiveObjects.FirstOrDefault(obj => obj.transform.position.y == GetYPosition(row));
        if (keyGameObject != null)
        {
            keyGameObject.SetActive(false);
        }

        var bombGameObject = bombPool.ActiveObjects.FirstOrDefault(obj => obj.transform.position.y == GetYPosition(row));
        if (bombGameObject != null)
        {
            bombGameObject.SetActive(false);
        }

        var tBombGameObject = tBombPool.ActiveObjects.FirstOrDefault(obj => obj.transform.position.y == GetYPosition(row));
        if (tBombGameObject != null)
        {
            tBombGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every active object of one type through its CollectableController, optionally with the
    /// collision effect; a type with no pool does nothing.
    /// </summary>
    public void Hide(CollectableType collectableType, bool showCollision = false)
    {
        var pool = GetPoolByCollectableType(collectableType);
        if (pool == null)
        {
            return;
        }

        if (pool.ActiveObjects.Any())
        {
            pool.ActiveObjects.ForEach(
                (obj) =>
                {
                    obj.GetComponent<CollectableController>().Hide(showCollision);
                });
        }
    }

    public GameObjectPool GetPoolByCollectableType(CollectableType collectableType)
    {
        switch (collectableType)
        {
            case CollectableType.Coin:
                return coinPool;
            case CollectableType.Helmet:
                return helmetPool;
            case CollectableType.Key:
                return keyPool;
            case CollectableType.Bomb:
                return bombPool;
            case CollectableType.TBomb:
                return tBombPool;
            default:
                return null;
        }
    }

    public float GetYPosition(Row row)
    {
        // With yDistanceBetweenCannons of 4 and a row at y = 10, collectables sit at y = 8,
        // halfway toward a point 4 units lower.
        return row.yPosition - SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons / 2f;
    }

    public void ShowCollectableController(CollectableController collectableController, Row row)
    {
        // Random.Range with int bounds excludes the upper bound, so every cannon in the row can be
        // picked; an empty cannon list throws when it is indexed.
        collectableController.Show(
            play,
            new Vector3(row.cannons[Random.Range(0, row.cannons.Count)].xPosition, GetYPosition(row), 0f)
        );
    }

    #endregion
}

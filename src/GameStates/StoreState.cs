/*
 * Skin store state. currentSkinID is a browsing cursor that starts at the equipped skin and moves
 * with the arrow buttons or with drags. Moving onto an owned skin equips it in player data, while
 * locked skins are only shown, and leaving the state saves. Unlocking runs asynchronously behind a
 * loader. On success it re-selects the current skin, which equips it now that the skin is owned.
 */
using System;

namespace GameStates
{
    public class StoreState : BaseState
    {
        /// <summary>
        /// Can differ from the equipped skin while it points at a locked one.
        /// </summary>
        private SkinID currentSkinID;

        public StoreState(object parent) : base(parent)
        {
        }

        public override void Enter()
        {
            base.Enter();
            currentSkinID = game.player.data.skinID;
            storeScreenController.Show(currentSkinID, game.player, game.catalog);
        }

        /// <summary>
        /// The skin equipped while browsing is saved on leaving.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            storeScreenController.Hide();
            SetPlayerData();
        }

        public void OnHomeButtonClickEvent(object sender, EventArgs e)
        {
            gameController.ToMainMenuState();
        }

        public void OnSkinSelectButtonClickEvent(object sender, SkinSelectButtonClickEventArgs e)
        {
            SelectSkin(e.direction);
        }

        public void OnUnlockButtonClickEvent(object sender, EventArgs e)
        {
            // Catalog items are looked up by the enum member's name.
            CatalogItem itemToChange = game.catalog.GetSkinByID(currentSkinID.ToString());
            loaderController.Show();
            storeScreenController.HideButtons();
            // The loader stays visible and the buttons hidden until the unlock settles. On failure
            // the store is redrawn for the same skin and the error is logged.
            ItemUnlockSystem.Apply(game.player, itemToChange)
                .Then(() =>
                { 
                    storeScreenController.ShowSpeechBubblePanel();
                    // With no direction, SelectSkin checks ownership again, so the just-unlocked
                    // skin is equipped and redrawn.
                    SelectSkin();
                    loaderController.Hide();
                })
                .Catch(ex =>
                {
                    storeScreenController.Show(currentSkinID, game.player, game.catalog);
                    loaderController.Hide();
                    UnityEngine.Debug.LogException(ex);
                });
        }

        public void OnPlayButtonClickEvent(object sender, EventArgs e)
        {
            gameController.ToInitLevelState();
        }

        public void SelectSkin(Direction direction = Direction.None)
        {
            // Browsing clamps instead of wrapping. With 5 skins, Right from index 4 gives 5, which
            // is set back to 4. Left below zero sets the cursor to Skin001.
            switch (direction)
            {
                case Direction.Left:
                    currentSkinID--;
                    if (currentSkinID < 0)
                    {
                        currentSkinID = SkinID.Skin001;
                    }
                    break;
                case Direction.Right:
                    currentSkinID++;
                    if (currentSkinID >= (SkinID)game.catalog.skins.Count)
                    {
                        currentSkinID = (SkinID)(game.catalog.skins.Count - 1);
                    }
                    break;
                default:
                    break;
            }
            // Only owned skins are written as equipped. A locked skin stays on display without
            // changing player data.
            if (game.player.inventory.HasItem(currentSkinID.ToString()))
            {
                game.player.data.skinID = currentSkinID;
            }
            storeScreenController.Show(currentSkinID, game.player, game.catalog);
        }

        public void OnInputPanelEndDragHandlerEvent(DragData dragData)
        {
            // A drag's direction browses skins in the same way as the arrow buttons.
            SelectSkin(dragData.Direction);
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            StoreScreenController.HomeButtonClickEvent += OnHomeButtonClickEvent;
            SkinsPanelController.SelectButtonClickEvent += OnSkinSelectButtonClickEvent;
            StoreButtonsPanelController.UnlockButtonClickEvent += OnUnlockButtonClickEvent;
            StoreButtonsPanelController.PlayButtonClickEvent += OnPlayButtonClickEvent;
            InputPanelController.EndDragHandlerEvent += OnInputPanelEndDragHandlerEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            StoreScreenController.HomeButtonClickEvent -= OnHomeButtonClickEvent;
            SkinsPanelController.SelectButtonClickEvent -= OnSkinSelectButtonClickEvent;
            StoreButtonsPanelController.UnlockButtonClickEvent -= OnUnlockButtonClickEvent;
            StoreButtonsPanelController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
            InputPanelController.EndDragHandlerEvent -= OnInputPanelEndDragHandlerEvent;
        }
    }
}

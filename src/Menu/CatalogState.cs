namespace Menu
{
    using System.Collections.Generic;
    using Common.Managers;
    using Common.Managers.States;
    using Equipment;

    /// <summary>
    /// Starts the catalog on the placeables the player can build instead of its categories.
    /// </summary>
    public class CatalogStartParameter : StartParameter
    {
        public bool build;
    }

    /// <summary>
    /// The catalog: choosing a category lists its structures, and choosing a structure starts
    /// placing it, taken from the bag, or bought for its cost when the bag has none, or got for a video
    /// when the bag cannot pay.
    /// </summary>
    public class CatalogState : LowPolyState<CatalogStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            CatalogStartParameter start = parameter as CatalogStartParameter;
            if (start != null && start.build)
            {
                connector.Init(new CatalogTypes[0], OnCategoryChosen, Close);
                connector.ShowItems(GetBuildStructures(), OnStructureChosen);
            }
            else
            {
                connector.Init(Manager.Get<CatalogManager>().GetCategories(), OnCategoryChosen, Close);
            }
        }

        /// <summary>
        /// The structures of the placeables the player can build, at their current level.
        /// </summary>
        private List<BaseStructure> GetBuildStructures()
        {
            return Manager.Get<PlaceableManager>().placeables.ConvertAll(p => (BaseStructure)p.GetCurrentWorldRep());
        }

        private void OnCategoryChosen(CatalogTypes type)
        {
            connector.ShowItems(Manager.Get<CatalogManager>().GetCategory(type), OnStructureChosen);
        }

        private void OnStructureChosen(BaseStructure structure)
        {
            PlayerItems items = Manager.Get<ItemManager>().playerItems;
            if (items.ItemCount(structure.structName) > 0)
            {
                StartPlacing(structure);
            }
            else
            {
                bool bought = false;
                items.BuyItem(structure.structName, structure.structureCost, 1, () => { bought = true; StartPlacing(structure); });
                if (!bought)
                {
                    OfferForAd(structure);
                }
            }
        }

        /// <summary>
        /// A structure the bag cannot pay for is offered for watching a video.
        /// </summary>
        private void OfferForAd(BaseStructure structure)
        {
            Manager.Get<StateMachineManager>().PushState<GetForAdPopupState>(new GetForAdPopupState.GetForAdPopupStartParameter
            {
                mainString = structure.GetTranslatedName(),
                iconSprite = structure.graphic,
                onAdWatched = () =>
                {
                    Manager.Get<StateMachineManager>().PopState();
                    Manager.Get<ItemManager>().playerItems.AddItem(structure.structName, 1);
                    StartPlacing(structure);
                }
            });
        }

        private void StartPlacing(BaseStructure structure)
        {
            Close();
            PlaceableObject placeable = Manager.Get<PlaceableManager>().GetByWorldRepresentation(structure);
            structure.OnEnablePlacing(placeable, placeable != null, placeable != null);
        }

        private void Close()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}

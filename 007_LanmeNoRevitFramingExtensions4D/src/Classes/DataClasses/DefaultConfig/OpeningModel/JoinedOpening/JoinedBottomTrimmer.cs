/*
 * Models the bottom trimmers of a joined door and window and derives single-sided connections and
 * family types from them. When the left and right layered type lists are empty, each is seeded
 * with a default trimmer entry. DoublePositionJoin is built lazily from the first entry of each
 * list, so those lists and IsPreassembled should be set before it is first read. Pick and
 * PickDoorOrWindow filter that combined join down to its door or window side. GetFirstSymbol and
 * GetFirstSymbol1 return the type of the first counted item, falling back to a supplied or empty
 * value.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class JoinedBottomTrimmer
    {
        /// <summary>
        /// Cached combined join; it stays null until DoublePositionJoin is first read or assigned.
        /// </summary>
        private DoubleWindowDoorPositionTrimmerJoin _doublePositionJoin = null;
        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _leftLayeredTypes = new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();
        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _rightLayeredTypes = new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();
        public bool DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow { get; set; } = true;
        public JoinedBottomTrimmer()
        {
            
        }
        
        /// <summary>
        /// Copied into each item's PreAssembled flag only when DoublePositionJoin is first built,
        /// so a later change does not reach an already built join.
        /// </summary>
        public bool IsPreassembled { get; set; }= false;
        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> LeftLayeredTypes
        {
            get
            {
                // An empty list is seeded with one entry taken from a default
                // SerializedTrimmerItem, so Types[0] exists once this getter returns;
                // DoublePositionJoin depends on that.
                if (this._leftLayeredTypes.Types.Count == 0)
                {
                    var serTrim = new SerializedTrimmerItem();
                    this._leftLayeredTypes.Types = new()
                    {
                        new
                                SerializedTypeByDepthAndCount(serTrim.TypeFamilyName,
                                        serTrim.TypeName,
                                        serTrim.TypeUID,
                                        serTrim.Width,
                                        serTrim.Depth,
                                        false,
                                        serTrim.IsDepthDefinedByExternalSources,
                                        0)
                        
                    };
                }
                return this._leftLayeredTypes;
            }
            set { this._leftLayeredTypes = value; }
        }
        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> RightLayeredTypes
        {
            get
            {
                // Same seeding as LeftLayeredTypes, done separately so each side has its own list.
                if (this._rightLayeredTypes.Types.Count == 0)
                {
                    var serTrim = new SerializedTrimmerItem();
                    this._rightLayeredTypes.Types = new()
                    {
                        new
                                SerializedTypeByDepthAndCount(serTrim.TypeFamilyName,
                                        serTrim.TypeName,
                                        serTrim.TypeUID,
                                        serTrim.Width,
                                        serTrim.Depth,
                                        false,
                                        serTrim.IsDepthDefinedByExternalSources,
                                        0)
                        
                    };
                }
                return this._rightLayeredTypes;
            }
            set { this._rightLayeredTypes = value; }
        }
        public DoubleWindowDoorPositionTrimmerJoin DoublePositionJoin {
            get
            {
                // Built on first access. The first left type becomes an ExternalSide1 item and the
                // first right type an InternalSide1 item. Each takes its count, depth-by-layer and
                // Rotate180 settings from that type. Reading LeftLayeredTypes and
                // RightLayeredTypes here also seeds them if they are empty.
                if (_doublePositionJoin == null)
                {
                    _doublePositionJoin = new()
                    {
                        Block = new()
                        {
                            Definition = new()
                            {
                                ConfigurationName = CustomConnectionBase.EmptyConfigurationName,
                                Items = new()
                                {
                                    new()
                                    {
                                        TypeDefinition =
                                                new
                                                        SerializedTypeByDepth(this
                                                                .LeftLayeredTypes.Types[0]),
                                        JoinItemDefinition=new()
                                        {
                                            Count=this.LeftLayeredTypes.Types[0].StudCount,
                                            Position=JoinItemPossition.ExternalSide1,
                                            DepthByLayer=new SerializedTypeByDepth(this.LeftLayeredTypes.Types[0]).IsDepthDefinedByExternalSources,
                                            Rotate180=new SerializedTypeByDepth(this.LeftLayeredTypes.Types[0]).Rotate180,
                                            TypeDefinition=new SerializedTypeByDepth(this.LeftLayeredTypes.Types[0]),
                                            PreAssembled=IsPreassembled
                                        }
                                    },
                                    new()
                                    {
                                        TypeDefinition =
                                                new
                                                        SerializedTypeByDepth(this
                                                                .RightLayeredTypes.Types[0]),
                                        JoinItemDefinition=new()
                                        {
                                            Count=this.RightLayeredTypes.Types[0].StudCount,
                                            Position=JoinItemPossition.InternalSide1,
                                            DepthByLayer=new SerializedTypeByDepth(this.RightLayeredTypes.Types[0]).IsDepthDefinedByExternalSources,
                                            Rotate180=new SerializedTypeByDepth(this.RightLayeredTypes.Types[0]).Rotate180,
                                            TypeDefinition=new SerializedTypeByDepth(this.RightLayeredTypes.Types[0]),
                                            PreAssembled=IsPreassembled
                                        }
                                    }
                                }
                            }
                        }
                    };
                }
                return _doublePositionJoin;
            }
            set { _doublePositionJoin = value; }
        }
        public bool UseFirstTrimerTypeForBottomCripple { get; set; } = false;
        public bool UseSecondTrimerTypeForBottomCripple { get; set; }
        //To Get Door or Window Pick
        public
        CustomConnectionBase Pick(bool pickedSideIsDoors, int pickCount)
        {
           
           
            //If Count > 0, then pick opposed
            if (pickCount == 0)
            {
                // With pickCount 0 the requested side is returned as it is.
                if (pickedSideIsDoors)
                {

                    return GetDoorTrimmerFromDoubleJoin();
                }
                else
                {

                    return GetWindowTrimmerFromDoubleJoin();
                }
            }
            else
            {
                // Any nonzero count, negative included, flips the choice. For example,
                // pickedSideIsDoors true with pickCount 1 returns the window-side connection.
                if (pickedSideIsDoors)
                {

                    return GetWindowTrimmerFromDoubleJoin();
                }
                else
                {

                    return GetDoorTrimmerFromDoubleJoin();
                }

            }
        }
       
        /// <summary>
        /// Returns a connection holding only the door-side items of the combined join. The
        /// filtering is done on the result of CloneXML, and Items is replaced by a new collection
        /// rather than edited in place.
        /// </summary>
        private
        CustomConnectionBase GetDoorTrimmerFromDoubleJoin()
        {
            
            try
            {
                var doubleWindowDoor =
                        DoublePositionJoin.Block
                                .CloneXML();
                //Only Door
                doubleWindowDoor.Definition.Items = new
                                ObservableCollectionEx<CustomJoinItemWithType>(doubleWindowDoor.Definition
                                        .Items.Where(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide()));
                // Positions are reset to Standart only after filtering, because the side test
                // reads the original position; the survivors then read as an ordinary single-sided
                // join.
                doubleWindowDoor.Definition.Items.ForEachExt(x => x.JoinItemDefinition.Position = JoinItemPossition.Standart);
                return doubleWindowDoor;
               


            }
            catch (System.Exception exc)
            {
                throw;
            }
            return null;
        }
        /// <summary>
        /// Mirror of the door method, keeping only the window-side items and resetting them to
        /// Standart in the same order.
        /// </summary>
        private
        CustomConnectionBase GetWindowTrimmerFromDoubleJoin()
        {
            
            try
            {
                var doubleWindowDoor =
                        DoublePositionJoin.Block
                                .CloneXML();
                //Only Window
                doubleWindowDoor.Definition.Items = new
                                ObservableCollectionEx<CustomJoinItemWithType>(doubleWindowDoor.Definition
                                        .Items.Where(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide()));
                doubleWindowDoor.Definition.Items.ForEachExt(x => x.JoinItemDefinition.Position = JoinItemPossition.Standart);
                return doubleWindowDoor;
               


            }
            catch (System.Exception exc)
            {
                throw;
            }
            return null;
        }
   
        /// <summary>
        /// Direct door or window choice, without the count-based flip that Pick applies.
        /// </summary>
        public CustomConnectionBase PickDoorOrWindow(bool pickDoor)
        {
            if (pickDoor)
            {
                return GetDoorTrimmerFromDoubleJoin();
            }
            else
            {
                return GetWindowTrimmerFromDoubleJoin();
            }
        }
        /// <summary>
        /// Returns the family symbol of the first item with a positive count. Window-side items are
        /// checked first when selectFromWindow is true, and door-side items first otherwise.
        /// GetSymbol receives coreLayerWidth to resolve the symbol. If no item qualifies, or
        /// anything throws, bottomCrippleSymbol is returned.
        /// </summary>
        public
                FamilySymbol
                        GetFirstSymbol(Document doc, double coreLayerWidth,
                                FamilySymbol bottomCrippleSymbol, bool selectFromWindow)
        {
            try
            {
                // firstJoinBottomTrimmerDoor holds the first counted window-side item, and
                // firstJoinBottomTrimmerWindow holds the first counted door-side item.
                var firstJoinBottomTrimmerDoor = DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0&&x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide());
                var firstJoinBottomTrimmerWindow = DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 &&
                x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide());
                if (selectFromWindow)
                {
                    if (firstJoinBottomTrimmerDoor != null)
                    {
                        return
                                  firstJoinBottomTrimmerDoor.TypeDefinition.GetSymbol(doc,coreLayerWidth);
                    }
                    if (firstJoinBottomTrimmerWindow != null)
                    {
                        return
                                 firstJoinBottomTrimmerWindow.TypeDefinition.GetSymbol(doc, coreLayerWidth);
                        
                    }

                }
                // Example: selectFromWindow false, a door-side item with count 0 and a window-side
                // item with count 2. Here firstJoinBottomTrimmerWindow is null, so the symbol of
                // firstJoinBottomTrimmerDoor, the window-side item, is returned.
                if (firstJoinBottomTrimmerWindow != null)
                {
                    return
                             firstJoinBottomTrimmerWindow.TypeDefinition.GetSymbol(doc, coreLayerWidth);
                }
                if (firstJoinBottomTrimmerDoor != null)
                {
                    return
                              firstJoinBottomTrimmerDoor.TypeDefinition.GetSymbol(doc,coreLayerWidth);
                }
            }
            catch (System.Exception exc)
            {
            }
            return bottomCrippleSymbol;
        }
        /// <summary>
        /// Same selection order as GetFirstSymbol, but it returns the item's TypeDefinition without
        /// resolving a symbol from a document.
        /// </summary>
        public
                SerializedTypeByDepth
                        GetFirstSymbol1(FamilySymbol bottomCrippleSymbol, bool selectFromWindow)
        {
            try
            {
                var firstJoinBottomTrimmerDoor = DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 && x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide());
                var firstJoinBottomTrimmerWindow = DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 &&
                x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide());
                if (selectFromWindow)
                {
                    if (firstJoinBottomTrimmerDoor != null)
                    {
                        return
                                  firstJoinBottomTrimmerDoor.TypeDefinition;
                    }
                    if (firstJoinBottomTrimmerWindow != null)
                    {
                        return
                                 firstJoinBottomTrimmerWindow.TypeDefinition;
                        
                    }

                }
                if (firstJoinBottomTrimmerWindow != null)
                {
                    return
                             firstJoinBottomTrimmerWindow.TypeDefinition;
                }
                if (firstJoinBottomTrimmerDoor != null)
                {
                    return
                              firstJoinBottomTrimmerDoor.TypeDefinition;
                }
            }
            catch (System.Exception exc)
            {
            }
            // Reached when no item has a positive count or the lookup throws.
            return new SerializedTypeByDepth();
        }
    }


}

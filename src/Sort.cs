/*
 * Sorts the program's game-data lists. Most methods call List.Sort with a one-key comparison, then
 * return the same list the caller passed in, now reordered. Unit, item, unit-info and guild-member
 * lists need several keys, so those methods build a SortNode tree instead. The root holds the
 * whole list. A CheckX method sorts a node's list by one key and adds one child per run of equal
 * key bytes. The next pass does the same on every leaf that still holds more than one element.
 * Flattening the leaves left to right with GetLeafList gives the list ordered by the first key,
 * ties broken by the second, and so on.
 */
using System;
using System.Collections.Generic;

public class Sort
{
    /// <summary>
    /// Tree node for the multi-key sorts. node holds a group of records and SortNodeList holds the
    /// subgroups split from it, kept in insertion order so that leaf order is the sorted order.
    /// </summary>
    class SortNode<T>
    {
        public bool root = false;
        /// <summary>
        /// Payload group; when T is a List, the node and whoever built it refer to the same list
        /// object.
        /// </summary>
        public T node;
        /// <summary>
        /// Child array; only the first currentChildCount slots are filled and the rest stay null.
        /// </summary>
        public SortNode<T>[] SortNodeList;
        private int currentChildCount = 0;
        /// <summary>
        /// Capacity of SortNodeList; it starts at 8 and InsertNode doubles it whenever the array is
        /// full.
        /// </summary>
        private int maxChildCount = 8;
        public SortNode(T value)
        {
            this.root = false;
            this.node = value;
            SortNodeList = new SortNode<T>[maxChildCount];
        }
        public void SetNode(T value)
        {
            this.node = value;
        }
        /// <summary>
        /// Appends a child after the existing ones. The order of inserts is the order GetLeafList
        /// later returns leaves in, so callers insert groups in the order they must appear.
        /// </summary>
        public void InsertNode(SortNode<T> sortNode)
        {
            if (currentChildCount < maxChildCount)
            {
                SortNodeList[currentChildCount++] = sortNode;
            }
            else
            {   // extend list size
                // Array full: double the capacity and copy the existing children. For example, the
                // ninth insert grows 8 slots to 16, copies children 0 to 7 and stores the new
                // child at index 8.
                maxChildCount *= 2;
                SortNode<T>[] tmpList = SortNodeList;
                SortNodeList = new SortNode<T>[maxChildCount];
                for (int i = 0; i < currentChildCount; ++i)
                {
                    SortNodeList[i] = tmpList[i];
                }
                SortNodeList[currentChildCount++] = sortNode;

                tmpList = null;
            }
        }
        public void SetRoot(bool bRoot)
        {
            this.root = bRoot;
        }
        public int CurrentChildCount { get { return this.currentChildCount; } }
        /// <summary>
        /// Collects the leaves under this node depth first, left to right, into an array of at
        /// least eight slots. Slots past the last leaf are null, which is why every caller skips
        /// null entries. Example: a root with children A (a leaf) and B (children B1, B2) returns
        /// [A, B1, B2, null, null, null, null, null].
        /// </summary>
        public SortNode<T>[] GetLeafList()
        {
            SortNode<T>[] rstList = new SortNode<T>[8];
            int count = 0;
            int currentCount = 8;
            // A childless node is its own only leaf. This includes a root whose CheckX call added
            // nothing because its list was empty.
            if (CurrentChildCount == 0)
            {
                rstList[count++] = this;
            }
            else
            {
                for (int i = 0; i < currentChildCount; ++i)
                {
                    // Recursive call; each child's array can carry trailing nulls, which the check
                    // below drops.
                    SortNode<T>[] childLeafList = SortNodeList[i].GetLeafList();
                    for (int j = 0; j < childLeafList.Length; j++)
                    {
                        if (childLeafList[j] != null)
                        {
                            if (count < currentCount)
                            {
                                rstList[count++] = childLeafList[j];
                            }
                            else
                            {
                                // Result array full: copy it into an array twice the size. count
                                // is reset to 0 and walked back up to the old capacity, so it
                                // again points at the first free slot. For example, 8 leaves are
                                // copied into 16 slots and the ninth lands at index 8.
                                SortNode<T>[] tmpList = rstList;
                                rstList = new SortNode<T>[currentCount * 2];
                                count = 0;
                                for (; count < currentCount; count++)
                                {
                                    rstList[count] = tmpList[count];
                                }
                                currentCount *= 2;
                                rstList[count++] = childLeafList[j];
                                tmpList = null;
                            }
                        }
                    }
                }
            }

            return rstList;
        }
    }
    #region 商店数据排序
    /// <summary>
    /// 商店数据排序
    /// </summary>
    /// <param name="shopList">ShopList</param>
    /// <returns>shopList</returns>
    public static List<ShopDataItem> SortFirShopItems(List<ShopDataItem> shopList)
    {
        // Ascending by id, sorted in place. List.Sort is not stable, so items with equal ids may
        // come out in either order; the same holds for every single-key sort in this class.
        shopList.Sort((ShopDataItem left, ShopDataItem right) =>
        {
            return left.id.CompareTo(right.id);
        }
		);

        return shopList;
    }
    #endregion

    #region 赠送物品排序
    /// <summary>
    /// 赠送物品排序
    /// </summary>
    /// <param name="giftsList">giftsList</param>
    /// <returns>giftsList</returns>
    public static List<GiftsItem> SortGiftsItem(List<GiftsItem> giftsList)
    {
        // Ascending by position, reordering giftsList itself.
        giftsList.Sort((GiftsItem left, GiftsItem right) =>
        {
            return left.position.CompareTo(right.position);
        }
            );

        return giftsList;
    }
    #endregion

    #region 返利排序
    /// <summary>
    /// 返利排序
    /// </summary>
    /// <param name="rebatesList">rebatesList</param>
    /// <returns>rebatesList</returns>
    public static List<RebateInfo> SoreRebateItem(List<RebateInfo> rebatesList)
    {
        // Ascending by id, in place.
        rebatesList.Sort((RebateInfo left, RebateInfo right) =>
        {
            return left.id.CompareTo(right.id);
        }
            );

        return rebatesList;
    }
    #endregion

    #region 军队排序
    public static List<Unit> SortID(List<Unit> armyList)
    {
        // Ascending tid; this is the last key SortUnit applies.
        armyList.Sort((Unit left, Unit right) =>
        {
            return left.tid.CompareTo(right.tid);
        }
		);

        return armyList;
    }

    public static List<Unit> SortStar(List<Unit> armyList)
    {
        // Descending star: right is compared with left, so larger star values come first.
        armyList.Sort((Unit left, Unit right) =>
        {
            return right.star.CompareTo(left.star);
        }
		);

        return armyList;
    }

    public static List<Unit> SortArmyType(List<Unit> armyList)
    {
        // Ascending army_type, in place.
        armyList.Sort((Unit left, Unit right) =>
        {
            return left.army_type.CompareTo(right.army_type);
        }
		);

        return armyList;
    }

    public static List<Unit> SortFighting(List<Unit> armyList)
    {
        return armyList;
    }

    public static List<Unit> SortClaz(List<Unit> armyList)
    {
        // Descending claz: larger values first.
        armyList.Sort((Unit left, Unit right) =>
        {
            return right.claz.CompareTo(left.claz);
        }
        );

        return armyList;
    }

    public static List<Unit> SortLevelArmy(List<Unit> armyList)
    {
        // Descending level: larger values first.
        armyList.Sort((Unit left, Unit right) =>
        {
            return right.level.CompareTo(left.level);
        }
        );

        return armyList;
    }

    /// <summary>
    /// Builds a new list of the units whose id appears in a selected-army list. The result follows
    /// the selection's order, not armyList's. A type of 1 reads the selected army list; any other
    /// value reads the PVP list. armyList itself is left unchanged.
    /// </summary>
    public static List<Unit> SortOnLineUp(List<Unit> armyList, int type)
    {
        List<Unit> rstList = new List<Unit>();
        if (type == 1)
        {
            List<string> armyHasUnitList = ArmyListData.GetInstance().GetSelectedArmyList();


            for (int i = 0; i < armyHasUnitList.Count; i++)
            {
                // Null selection entries are skipped. An id with no matching unit adds nothing, so
                // the result can be shorter than the selection.
                if (armyHasUnitList[i] != null)
                {
                    for (int j = 0; j < armyList.Count; j++)
                    {
                        Unit unit = armyList[j];
                        // Linear search in which only the first unit with a matching id is taken.
                        // Each selected id costs up to armyList.Count comparisons, and an id
                        // listed twice in the selection adds the same unit twice.
                        if (unit.id.Equals(armyHasUnitList[i]))
                        {
                            rstList.Add(armyList[j]);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // Same matching as the branch above, against the PVP selection.
            List<string> pvpList = ArmyListData.GetInstance().GetSelectedPVPArmyList();
            for (int i = 0; i < pvpList.Count; i++)
            {
                if (pvpList[i] != null)
                {
                    for (int j = 0; j < armyList.Count; j++)
                    {
                        if (armyList[j].id.Equals(pvpList[i]))
                        {
                            rstList.Add(armyList[j]);
                            break;
                        }
                    }
                }
            }
        }

        return rstList;
    }


    // unit sort
    public static byte[] GetUnit(Unit unit, SortType type)
    {
        byte[] rstInfo = null;
        switch (type)
        {
            // FIGHTIING leaves rstInfo null, and the default case does the same. Passing such a
            // key to CheckUnit makes SequenceEqual receive null, so only the keys that return bytes
            // are used for grouping.
            case SortType.FIGHTIING:
                //already sorted
                break;
            // Each key reads the same field that the matching sorter in GetSortBuild orders by, so
            // the runs CheckUnit finds line up with the sorted order.
            case SortType.STAR:
                rstInfo = BitConverter.GetBytes(unit.star);
                break;
            case SortType.CLAZ:
                rstInfo = BitConverter.GetBytes(unit.claz);
                break;
            case SortType.LEVEL:
                rstInfo = BitConverter.GetBytes(unit.level);
                break;
            case SortType.TYPE:
                rstInfo = BitConverter.GetBytes(unit.army_type);
                break;
            case SortType.ID:
                rstInfo = BitConverter.GetBytes(unit.tid);
                break;
            default:
                rstInfo = null;
                break;
        }

        return rstInfo;
    }
    /// <summary>
    /// Dispatches to the single-key sorter for type. STAR, CLAZ, LEVEL, TYPE and ID sort unitList
    /// in place and return it. ONLINEUP returns a new filtered list and passes onlineType on;
    /// because onlineType defaults to 0 here, the PVP list is used unless 1 is passed. A type with
    /// no case returns null.
    /// </summary>
    public static List<Unit> GetSortBuild(List<Unit> unitList, SortType type, int onlineType = 0)
    {
        List<Unit> rstList = null;
        switch (type)
        {
            case SortType.FIGHTIING:
                rstList = SortFighting(unitList);
                break;
            case SortType.STAR:
                rstList = SortStar(unitList);
                break;
            case SortType.CLAZ:
                rstList = SortClaz(unitList);
                break;
            case SortType.LEVEL:
                rstList = SortLevelArmy(unitList);
                break;
            case SortType.TYPE:
                rstList = SortArmyType(unitList);
                break;
            case SortType.ID:
                rstList = SortID(unitList);
                break;
            case SortType.ONLINEUP:
                rstList = SortOnLineUp(unitList, onlineType);
                break;
        }

        return rstList;
    }

    /// <summary>
    /// get the un online unit
    /// </summary>
    /// <param name="armyList"></param>
    /// <param name="onlineUnitList"></param>
    /// <returns></returns>
    private static List<Unit> unOnlineUnit(List<Unit> armyList, List<Unit> onlineUnitList)
    {
        List<Unit> rstList = new List<Unit>();
        for (int i = 0; i < armyList.Count; ++i)
        {
            bool isFind = false;
            for (int j = 0; j < onlineUnitList.Count; ++j)
            {
                Unit unit = armyList[i];
                if (unit.id.Equals(onlineUnitList[j].id))
                {
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                rstList.Add(armyList[i]);
            }
        }

        return rstList;
    }

    /// <summary>
    /// Splits armyList into runs of consecutive units with equal key bytes and adds one child node
    /// per run to sortNode, in list order. Example: stars 5,5,3,3,3,1 after SortStar give children
    /// [5,5], [3,3,3] and [1]. An empty list adds no children, so sortNode stays a leaf. A list
    /// whose keys are all equal adds one child holding every unit.
    /// </summary>
    private static void CheckUnit(SortType sortType, List<Unit> armyList, SortNode<List<Unit>> sortNode)
    {
        byte[] refInfo = null;
        List<List<Unit>> checkList = new List<List<Unit>>();
        List<Unit> checkUnitList = new List<Unit>();
        for (int i = 0; i < armyList.Count; ++i)
        {
            // The first unit opens the first run and sets the reference key.
            if (i == 0)
            {
                refInfo = GetUnit(armyList[i], sortType);
                checkUnitList.Add(armyList[i]);
            }
            else
            {
                // check
                byte[] curInfo = GetUnit(armyList[i], sortType);
                // Keys are compared byte by byte. Equal keys give equal bytes, so units with
                // the same value always stay in one group. A new group starts only where adjacent
                // values differ, so the list must already be sorted by the same key.
                if (System.Linq.Enumerable.SequenceEqual(refInfo, curInfo) == false)
                {
                    // The differing unit becomes the new reference; the finished run is stored and
                    // a fresh list is started, which this unit then joins.
                    refInfo = GetUnit(armyList[i], sortType);

                    // new one
                    checkList.Add(checkUnitList);
                    checkUnitList = new List<Unit>();
                }

                checkUnitList.Add(armyList[i]);
            }
        }
        // Closes the last run, which the loop never stores because no later unit differs from it.
        if (checkUnitList.Count > 0)
        {
            checkList.Add(checkUnitList);
        }

        // build new SortNode
        for (int j = 0; j < checkList.Count; ++j)
        {
            // Each run becomes a new leaf whose payload is a list built here, separate from
            // sortNode's own list.
            SortNode<List<Unit>> sortUnitNode = new SortNode<List<Unit>>(checkList[j]);
            sortNode.InsertNode(sortUnitNode);
        }
    }

    /// <summary>
    /// Returns a new list ordering armyList as follows: lineup units first (see onlineType), then
    /// the rest. Within each part the order is star descending, claz descending, level descending,
    /// army_type ascending and tid ascending. armyList itself is never sorted or cleared.
    /// </summary>
    public static List<Unit> SortUnit(List<Unit> armyList, int onlineType = 1)
    {
        // The root's payload is armyList, but two children are inserted at once, so the root is
        // never a leaf and its list is never touched by the passes below.
        SortNode<List<Unit>> sortNode = new SortNode<List<Unit>>(armyList);
        sortNode.SetRoot(true);

        // get below sorts data
        // online
        List<Unit> onlineList = GetSortBuild(armyList, SortType.ONLINEUP, onlineType);
        // Units whose id is not in the lineup, kept in armyList order as a new list.
        List<Unit> unOnLineList = unOnlineUnit(armyList, onlineList);

        SortNode<List<Unit>> onlineNode = new SortNode<List<Unit>>(onlineList);
        SortNode<List<Unit>> unOnLineNode = new SortNode<List<Unit>>(unOnLineList);
        // The lineup node is inserted first so that its leaves, and therefore its units, come
        // first when the tree is flattened.
        sortNode.InsertNode(onlineNode);
        sortNode.InsertNode(unOnLineNode);

        SortNode<List<Unit>>[] rstArray;

        // star
        rstArray = sortNode.GetLeafList();
        // Leaves are fetched again before each pass because the previous pass turned split leaves
        // into inner nodes with new leaf children.
        for (int i = 0; i < rstArray.Length; ++i)
        {
            if (rstArray[i] != null)
            {
                // A leaf with zero or one unit needs no further ordering and stays a leaf. For the
                // others, GetSortBuild first reorders the leaf's own list in place, then CheckUnit
                // cuts it into runs.
                if (rstArray[i].node.Count > 1)
                {
                    CheckUnit(SortType.STAR, GetSortBuild(rstArray[i].node, SortType.STAR), rstArray[i]);
                }
            }
        }


        // claz
        rstArray = sortNode.GetLeafList();
        // Claz only refines groups that already share lineup membership and star value, so it can
        // never move a unit across a star boundary.
        for (int i = 0; i < rstArray.Length; ++i)
        {
            if (rstArray[i] != null)
            {
                if (rstArray[i].node.Count > 1)
                {
                    CheckUnit(SortType.CLAZ, GetSortBuild(rstArray[i].node, SortType.CLAZ), rstArray[i]);
                }
            }
        }

        // level
        rstArray = sortNode.GetLeafList();
        // Level splits the groups left equal on lineup, star and claz.
        for (int i = 0; i < rstArray.Length; ++i)
        {
            if (rstArray[i] != null)
            {
                if (rstArray[i].node.Count > 1)
                {
                    CheckUnit(SortType.LEVEL, GetSortBuild(rstArray[i].node, SortType.LEVEL), rstArray[i]);
                }
            }
        }

        // type
        rstArray = sortNode.GetLeafList();
        // Army type splits groups still tied on every earlier key.
        for (int i = 0; i < rstArray.Length; ++i)
        {
            if (rstArray[i] != null)
            {
                if (rstArray[i].node.Count > 1)
                {
                    CheckUnit(SortType.TYPE, GetSortBuild(rstArray[i].node, SortType.TYPE), rstArray[i]);
                }
            }
        }

        // id
        rstArray = sortNode.GetLeafList();
        // tid is the final key; units left with equal tid stay together in one leaf, in whatever
        // order the unstable sort left them.
        for (int i = 0; i < rstArray.Length; ++i)
        {
            if (rstArray[i] != null)
            {
                if (rstArray[i].node.Count > 1)
                {
                    CheckUnit(SortType.ID, GetSortBuild(rstArray[i].node, SortType.ID), rstArray[i]);
                }
            }
        }

        // Final flatten: leaves come back left to right, which is the full key order, so
        // concatenating their lists gives the result.
        rstArray = sortNode.GetLeafList();

        List<Unit> rstList = new List<Unit>();
        for (int i = 0; i < rstArray.Length; i++)
        {
            if (rstArray[i] != null)
            {
                for (int j = 0; j < rstArray[i].node.Count; ++j)
                {
                    rstList.Add(rstArray[i].node[j]);
                }
            }
        }

        return rstList;
    }
    #endregion

    #region 道具排序
    /// <summary>
    /// 按id排序
    /// </summary>
    /// <param name="itemList">itemList</param>
    /// <returns>itemList</returns>
    public static List<Item> SortItemID(List<Item> itemList)
    {
        // Ascending ItemID, in place; also the last pass of SortItem.
        itemList.Sort((Item left, Item right) =>
        {
            return left.ItemID.CompareTo(right.ItemID);
        }
        );

        return itemList;
    }


    /// <summary>
    /// 使用排序 能使用得物品
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public static List<Item> SortCanUseItemUse(List<Item> itemList)
    {
        // New list of the items whose CanUse is true, in input order; itemList is not changed.
        List<Item> rstItemList = new List<Item>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i].itemInfo.CanUse == true)
            {
                rstItemList.Add(itemList[i]);
            }
        }

        return rstItemList;
    }


    /// <summary>
    /// 使用排序 不能使用的物品
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public static List<Item> SortCantUseItemUse(List<Item> itemList)
    {
        // New list of the items whose CanUse is false, in input order; itemList is not changed.
        List<Item> rstItemList = new List<Item>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i].itemInfo.CanUse == false)
            {
                rstItemList.Add(itemList[i]);
            }
        }

        return rstItemList;
    }

    /// <summary>
    /// 使用排序
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public static List<Item> SortItemUse(List<Item> itemList)
    {
        // Usable items first. Left unusable with right usable returns 1, placing left after. Equal
        // flags return 0. The one remaining case, left usable and right not, returns -1.
        itemList.Sort((Item left, Item right) =>
        {
            bool isLeftCanUse = left.itemInfo.CanUse;
            bool isRightCanUse = right.itemInfo.CanUse;

            if (isLeftCanUse == false && isRightCanUse == true)
            {
                return 1;
            }

            if (isLeftCanUse == isRightCanUse)
            {
                return 0;
            }

            return -1;
        }
        );

        return itemList;
    }

    /// <summary>
    /// 道具排序  类型
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public static List<Item> SortItemType(List<Item> itemList)
    {
        // Ascending Itemtype, in place.
        itemList.Sort((Item left, Item right) =>
        {
            return left.itemInfo.Itemtype.CompareTo(right.itemInfo.Itemtype);
        }
        );

        return itemList;
    }

    // item sort
    public static byte[] GetItemBytes(Item item, ItemSortType type)
    {
        // Key bytes for CheckItem, taken from the same field that each ItemSortType sorts on in
        // GetItemSortBuild; an unlisted type gives null.
        byte[] rstInfo = null;
        switch (type)
        {
            case ItemSortType.CANUSE:
                rstInfo = BitConverter.GetBytes(item.itemInfo.CanUse);
                break;
            case ItemSortType.Type:
                rstInfo = BitConverter.GetBytes(item.itemInfo.Itemtype);
                break;
            case ItemSortType.ID:
                rstInfo = BitConverter.GetBytes(item.ItemID);
                break;
            default:
                rstInfo = null;
                break;
        }

        return rstInfo;
    }
    /// <summary>
    /// Sorts itemList in place by the chosen key and returns it; an unlisted type returns the list
    /// unsorted.
    /// </summary>
    public static List<Item> GetItemSortBuild(List<Item> itemList, ItemSortType type)
    {
        switch (type)
        {
            case ItemSortType.CANUSE:
                itemList = SortItemUse(itemList);
                break;
            case ItemSortType.Type:
                itemList = SortItemType(itemList);
                break;
            case ItemSortType.ID:
                itemList = SortItemID(itemList);
                break;
        }

        return itemList;
    }
    /// <summary>
    /// 查找一样的数据，并插入节点
    /// </summary>
    /// <param name="sortType"></param>
    /// <param name="armyList"></param>
    private static void CheckItem(ItemSortType sortType, List<Item> armyList, SortNode<List<Item>> sortNode)
    {
        byte[] refInfo = null;
        List<List<Item>> checkList = new List<List<Item>>();
        List<Item> checkItemList = new List<Item>();

        // check
        for (int i = 0; i < armyList.Count; ++i)
        {
            if (i == 0)
            {
                refInfo = GetItemBytes(armyList[i], sortType);
                checkItemList.Add(armyList[i]);
            }
            else
            {
                // check
                byte[] curInfo = GetItemBytes(armyList[i], sortType);
                if (System.Linq.Enumerable.SequenceEqual(refInfo, curInfo) == false)
                {
                    refInfo = GetItemBytes(armyList[i], sortType);

                    // new one
                    checkList.Add(checkItemList);
                    checkItemList = new List<Item>();
                }

                checkItemList.Add(armyList[i]);
            }
        }
        if (checkItemList.Count > 0)
        {
            checkList.Add(checkItemList);
        }

        // build new SortNode
        for (int i = 0; i < checkList.Count; ++i)
        {
            SortNode<List<Item>> sortItemNode = new SortNode<List<Item>>(checkList[i]);
            sortNode.InsertNode(sortItemNode);
        }
    }
    /// <summary>
    /// Reorders itemList in place: usable items first, then Itemtype ascending, then ItemID
    /// ascending. The root's payload is itemList itself, so the first pass sorts the caller's list
    /// directly, while the groups it produces are new lists.
    /// </summary>
    public static List<Item> SortItem(List<Item> itemList)
    {
        SortNode<List<Item>> sortNode = new SortNode<List<Item>>(itemList);
        sortNode.SetRoot(true);

        // 道具是否能使用
        CheckItem(ItemSortType.CANUSE, GetItemSortBuild(sortNode.node, ItemSortType.CANUSE), sortNode);

        // After the CanUse pass, there are at most two leaves, because a bool key sorted this way
        // forms at most two runs.
        SortNode<List<Item>>[] rstArray = sortNode.GetLeafList();
        if (rstArray != null)
        {
            // 道具类型
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        // Type only splits groups that already share the CanUse flag.
                        CheckItem(ItemSortType.Type, GetItemSortBuild(rstArray[i].node, ItemSortType.Type), rstArray[i]);
                    }
                }
            }

            // Refetch, because the type pass replaced split leaves with their children.
            rstArray = sortNode.GetLeafList();
            // 道具id
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        CheckItem(ItemSortType.ID, GetItemSortBuild(rstArray[i].node, ItemSortType.ID), rstArray[i]);
                    }
                }
            }
        }

        // Safe to clear here: every leaf holds a list built by CheckItem, except for an empty
        // input, where the root is the only leaf and is this same, already empty list.
        itemList.Clear();

        rstArray = sortNode.GetLeafList();
        if (rstArray != null)
        {
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    for (int j = 0; j < rstArray[i].node.Count; ++j)
                    {
                        itemList.Add(rstArray[i].node[j]);
                    }
                }
            }
        }

        return itemList;
    }
    #endregion

    #region 邮件排序
    public static List<MailInfo> SortMailTimeItem(List<MailInfo> mailInfoListList)
    {
        mailInfoListList.Sort((MailInfo left, MailInfo right) =>
        {
            // Descending time: larger time values come first.
            return right.time.CompareTo(left.time);
        });

        return mailInfoListList;
    }

    public static List<MailInfo> SortMailReadItem(List<MailInfo> mailInfoListList)
    {
        // Unread mails first. This has the same three-way shape as SortItemUse with the signs
        // swapped, because here false sorts before true.
        mailInfoListList.Sort((MailInfo left, MailInfo right) =>
        {
            bool isLeftRead = left.readed;
            bool isRightRead = right.readed;

            if (isLeftRead == false && isRightRead == true)
            {
                return -1;
            }

            if (isLeftRead == isRightRead)
            {
                return 0;
            }
            return 1;
        });

        return mailInfoListList;
    }

    /// <summary>
    /// Reorders mailInfoListList in place: unread mails by time descending, then read mails by time
    /// descending.
    /// </summary>
    public static List<MailInfo> SortMailItem(List<MailInfo> mailInfoListList)
    {
        List<MailInfo> unReadItem = new List<MailInfo>();
        List<MailInfo> hasReadItem = new List<MailInfo>();

        for (int i = 0; i < mailInfoListList.Count; i++)
        {
            if (!mailInfoListList[i].readed)
            {
                unReadItem.Add(mailInfoListList[i]);
            }
            else
            {
                hasReadItem.Add(mailInfoListList[i]);
            }
        }

        // The two partition lists already hold every mail reference, so clearing the caller's list
        // before refilling loses nothing.
        mailInfoListList.Clear();
        SortMailTimeItem(unReadItem);
        SortMailTimeItem(hasReadItem);

        for (int i = 0; i < unReadItem.Count; i++)
        {
            mailInfoListList.Add(unReadItem[i]);
        }

        for (int i = 0; i < hasReadItem.Count; i++)
        {
            mailInfoListList.Add(hasReadItem[i]);
        }

        return mailInfoListList;
    }



    #endregion

    #region unitInfoList排序
    public static List<UnitInfo> SortUnitInfoID(List<UnitInfo> armyList)
    {
        // Ascending by the type field, in place.
        armyList.Sort((UnitInfo left, UnitInfo right) =>
        {
            return left.type.CompareTo(right.type);
        }
            );

        return armyList;
    }

    public static List<UnitInfo> SortUnitInfoRank(List<UnitInfo> armyList)
    {
        // Descending rank: larger values first.
        armyList.Sort((UnitInfo left, UnitInfo right) =>
        {
            return right.rank.CompareTo(left.rank);
        }
            );

        return armyList;
    }

    public static List<UnitInfo> SortUnitInfoArmyType(List<UnitInfo> armyList)
    {
        // Ascending detailType, in place.
        armyList.Sort((UnitInfo left, UnitInfo right) =>
        {
            return left.detailType.CompareTo(right.detailType);
        }
            );

        return armyList;
    }

    public static List<UnitInfo> SortUnitInfoLevelArmy(List<UnitInfo> armyList)
    {
        // Descending level: larger values first.
        armyList.Sort((UnitInfo left, UnitInfo right) =>
        {
            return right.level.CompareTo(left.level);
        }
            );

        return armyList;
    }

    /// <summary>
    /// Returns a new list with onLine entries first and the rest after, each part in input order.
    /// It also removes the onLine entries from armyList itself, so afterwards the caller's list
    /// holds only the others.
    /// </summary>
    public static List<UnitInfo> SortOnUnitInfoLineUp(List<UnitInfo> armyList)
    {
        List<UnitInfo> onlineUnitList = new List<UnitInfo>();

        for (int i = 0; i < armyList.Count; ++i)
        {
            if (armyList[i].onLine == true)
            { 
                onlineUnitList.Add(armyList[i]);
            }
        }

        // remove 
        armyList.RemoveAll(removeOnlineArmy);

        // armyList now holds only entries with onLine false, which are appended after the online
        // ones.
        for (int i = 0; i < armyList.Count; ++i)
        {
            onlineUnitList.Add(armyList[i]);
        }

        return onlineUnitList;
    }

    private static bool removeOnlineArmy(UnitInfo armyInfo)
    {
        if (armyInfo.onLine)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// Key bytes for CheckUnitInfoItem. ONLINEUP reads the onLine flag, each other case reads the
    /// field of the same name, and an unlisted type gives null.
    /// </summary>
    public static byte[] GetUnitInfoItemBytes(UnitInfo item, UnitInfoItemType type)
    {
        byte[] rstInfo = null;
        switch (type)
        {
            case UnitInfoItemType.TYPE:
                rstInfo = BitConverter.GetBytes(item.type);
                break;
            case UnitInfoItemType.ID:
                rstInfo = BitConverter.GetBytes(item.ID);
                break;
            case UnitInfoItemType.RANK:
                rstInfo = BitConverter.GetBytes(item.rank);
                break;
            case UnitInfoItemType.ONLINEUP:
                rstInfo = BitConverter.GetBytes(item.onLine);
                break;
            case UnitInfoItemType.LEVEL:
                rstInfo = BitConverter.GetBytes(item.level);
                break;
            default:
                rstInfo = null;
                break;
        }

        return rstInfo;
    }

    /// <summary>
    /// Run-splitting as in CheckUnit, over UnitInfo key bytes: a new child starts wherever the key
    /// bytes of neighbouring entries differ.
    /// </summary>
    private static void CheckUnitInfoItem(UnitInfoItemType sortType, List<UnitInfo> armyList, SortNode<List<UnitInfo>> sortNode)
    {
        byte[] refInfo = null;
        List<List<UnitInfo>> checkList = new List<List<UnitInfo>>();
        List<UnitInfo> checkItemList = new List<UnitInfo>();
        for (int i = 0; i < armyList.Count; ++i)
        {
            if (i == 0)
            {
                refInfo = GetUnitInfoItemBytes(armyList[i], sortType);
                checkItemList.Add(armyList[i]);
            }
            else
            {
                // check
                byte[] curInfo = GetUnitInfoItemBytes(armyList[i], sortType);
                if (System.Linq.Enumerable.SequenceEqual(refInfo, curInfo) == false)
                {
                    refInfo = GetUnitInfoItemBytes(armyList[i], sortType);

                    // new one
                    checkList.Add(checkItemList);
                    checkItemList = new List<UnitInfo>();
                }

                checkItemList.Add(armyList[i]);
            }
        }
        if (checkItemList.Count > 0)
        {
            checkList.Add(checkItemList);
        }

        // build new SortNode
        for (int i = 0; i < checkList.Count; ++i)
        {
            SortNode<List<UnitInfo>> sortItemNode = new SortNode<List<UnitInfo>>(checkList[i]);
            sortNode.InsertNode(sortItemNode);
        }
    }
    /// <summary>
    /// Reorders unitInfoList in place: owned entries (hasOwn true) first, then unowned ones. Owned
    /// entries are grouped by onLine with online first, then rank descending, level descending,
    /// then the TYPE and ID passes. Unowned entries skip the onLine and level passes. Each part
    /// gets its own tree, so the two halves never mix.
    /// </summary>
    public static List<UnitInfo> SortUnitInfoList(List<UnitInfo> unitInfoList)
    {

        List<UnitInfo> HasUnitList = new List<UnitInfo>(); ///已有的卡牌
        List<UnitInfo> UnHasUnitList = new List<UnitInfo>(); //未拥有的卡牌

        for (int i = 0; i < unitInfoList.Count; i++)
        {
            if (unitInfoList[i].hasOwn == false)
            {
                UnHasUnitList.Add(unitInfoList[i]);
            }
            else
            {
                HasUnitList.Add(unitInfoList[i]);
            }
        }

        // The partition lists already hold every entry, so clearing here is safe; the list is
        // refilled at the end.
        unitInfoList.Clear();

        // 没有拥有的按照 品质 兵种 Id 进行排序
        // 拥有的按照 onLine 品质 等级 兵种 Id 进行排序

        List<UnitInfo> HasUnitListSorted = new List<UnitInfo>();
        List<UnitInfo> UnHasUnitListSorted = new List<UnitInfo>();

        if (UnHasUnitList.Count > 0)
        {
            SortNode<List<UnitInfo>> SortUnHasNode = new SortNode<List<UnitInfo>>(UnHasUnitList);
            SortUnHasNode.SetRoot(true);

            // rank
            CheckUnitInfoItem(UnitInfoItemType.RANK, SortUnitInfoRank(UnHasUnitList), SortUnHasNode);

            // The rank pass sorted UnHasUnitList in place, and that list is also the root's
            // payload; the groups it produced are new lists.
            SortNode<List<UnitInfo>>[] rstArray = SortUnHasNode.GetLeafList();

            if (rstArray != null)
            {
                // type
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        // Only groups with two or more entries are split further; singletons stay
                        // leaves.
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.TYPE, SortUnitInfoArmyType(rstArray[i].node), rstArray[i]);
                        }
                    }
                }

                // Refetch, because the type pass turned split leaves into inner nodes.
                rstArray = SortUnHasNode.GetLeafList();
                // tid
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.ID, SortUnitInfoID(rstArray[i].node), rstArray[i]);
                        }
                    }
                }
            }

            // Flatten the unowned tree in leaf order into its own sorted list.
            rstArray = SortUnHasNode.GetLeafList();

            if (rstArray != null)
            {
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        for (int j = 0; j < rstArray[i].node.Count; ++j)
                        {
                            UnHasUnitListSorted.Add(rstArray[i].node[j]);
                        }
                    }
                }
            }
        }

        if (HasUnitList.Count > 0)
        {
            SortNode<List<UnitInfo>> SortHasNode = new SortNode<List<UnitInfo>>(HasUnitList);
            SortHasNode.SetRoot(true);

            // online up
            CheckUnitInfoItem(UnitInfoItemType.ONLINEUP, SortOnUnitInfoLineUp(HasUnitList), SortHasNode);

            // SortOnUnitInfoLineUp returned the online entries first and also removed them from
            // HasUnitList, the root's payload. Because the root now has children, that shortened
            // list is not read by the flatten below.
            SortNode<List<UnitInfo>>[] rstArray = SortHasNode.GetLeafList();
            if (rstArray != null)
            {
                // rank
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            // Rank splits the online group and the offline group separately, so
                            // online entries stay ahead of offline ones.
                            CheckUnitInfoItem(UnitInfoItemType.RANK, SortUnitInfoRank(rstArray[i].node), rstArray[i]);
                        }
                    }
                }

                // Refetch before the level pass, since the rank pass added new leaves.
                rstArray = SortHasNode.GetLeafList();
                // level
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.LEVEL, SortUnitInfoLevelArmy(rstArray[i].node), rstArray[i]);
                        }
                    }
                }

                rstArray = SortHasNode.GetLeafList();
                // type
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.TYPE, SortUnitInfoArmyType(rstArray[i].node), rstArray[i]);
                        }
                    }
                }

                rstArray = SortHasNode.GetLeafList();
                // tid
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.ID, SortUnitInfoID(rstArray[i].node), rstArray[i]);
                        }
                    }
                }



                // Flatten the owned tree in leaf order.
                rstArray = SortHasNode.GetLeafList();
                if (rstArray != null)
                {
                    for (int i = 0; i < rstArray.Length; i++)
                    {
                        if (rstArray[i] != null)
                        {
                            for (int j = 0; j < rstArray[i].node.Count; ++j)
                            {
                                HasUnitListSorted.Add(rstArray[i].node[j]);
                            }
                        }
                    }
                }
            }
        }

        // Owned entries go first, then unowned ones.
        for (int i = 0; i < HasUnitListSorted.Count; ++i)
        {
            unitInfoList.Add(HasUnitListSorted[i]);
        }
        for (int i = 0; i < UnHasUnitListSorted.Count; ++i)
        {
            unitInfoList.Add(UnHasUnitListSorted[i]);
        }

        // Clearing the work lists leaves unitInfoList intact, because it holds its own references
        // to the entries.
        HasUnitListSorted.Clear();
        UnHasUnitListSorted.Clear();
        HasUnitList.Clear();
        UnHasUnitList.Clear();
        
        return unitInfoList;
    }

    #endregion

    #region 任务排序

    /// <summary>
    /// 任务排序
    /// </summary>
    /// <param name="taskList">taskList</param>
    /// <returns>taskList</returns>
    public static List<Task> SortTask(List<Task> taskList)
    {
        taskList.Sort((Task left, Task right) =>
        {
            // Descending by finish, in place.
            return right.finish.CompareTo(left.finish);
        }
            );

        return taskList;
    }
    #endregion

    #region 积分赛排行榜排序
    /// <summary>
    /// 积分赛排行榜排序
    /// </summary>
    /// <param name="flagScoreList">flagScoreList</param>
    /// <returns>flagScoreList</returns>
    public static List<CSProtoData.GrabFlagScoreInfo> SortFlagScore(List<CSProtoData.GrabFlagScoreInfo> flagScoreList)
    {
        flagScoreList.Sort((CSProtoData.GrabFlagScoreInfo left, CSProtoData.GrabFlagScoreInfo right) =>
        {
            // Ascending score: lower scores first.
            return left.score.CompareTo(right.score);
        }
            );

        return flagScoreList;
    }
    #endregion

    #region 积分赛排行榜排序
    /// <summary>
    /// 积分赛排行榜排序
    /// </summary>
    /// <param name="grabFlagRankRewardInfo">grabFlagRankRewardInfo</param>
    /// <returns>grabFlagRankRewardInfo</returns>
    public static List<CSProtoData.GrabFlagRankRewardInfo> SortGrabFlagRankRewardInfo(List<CSProtoData.GrabFlagRankRewardInfo> grabFlagRankRewardInfo)
    {
        grabFlagRankRewardInfo.Sort((CSProtoData.GrabFlagRankRewardInfo left, CSProtoData.GrabFlagRankRewardInfo right) =>
        {
            // Ascending by the first element of rank_area. Every entry needs a non-empty
            // rank_area, since indexing element 0 of an empty one throws.
            return left.rank_area[0].CompareTo(right.rank_area[0]);
        }
            );

        return grabFlagRankRewardInfo;
    }
    #endregion

    #region 好友排序
    /// <summary>
    /// 好友排序
    /// </summary>
    /// <param name="friendsList">friendsList</param>
    /// <returns>friendsList</returns>
    public static List<FriendsDateItem> SortFriends(List<FriendsDateItem> friendsList)
    {
        friendsList.Sort((FriendsDateItem left, FriendsDateItem right) =>
        {
            // Descending id.
            return right.id.CompareTo(left.id);
        }
            );

        return friendsList;
    }
    #endregion

    #region 公会排序
    /// <summary>
    /// Sorts memList in place by the chosen key and returns it; an unlisted type returns the list
    /// unsorted.
    /// </summary>
    public static List<GroupMemInfo> GetMemInfoSortBuild(List<GroupMemInfo> memList, GroupMenInfoType type)
    {
        switch (type)
        {
            case GroupMenInfoType.FIR:
                memList = SortGroupMemFir(memList);
                break;
            case GroupMenInfoType.CAREER:
                memList = SortGroupMemcarreer(memList);
                break;
            case GroupMenInfoType.CONTRI:
                memList = SortGroupMemContri(memList);
                break;
        }
        return memList;
    }
    /// <summary>
    /// 公会成员按ID排序
    /// </summary>
    /// <param name="groupMemList">groupMemList</param>
    /// <returns>groupMemList</returns>
    public static List<GroupMemInfo> SortGroupMemID(List<GroupMemInfo> groupMemList)
    {
        groupMemList.Sort((GroupMemInfo left, GroupMemInfo right) =>
        {
            // Descending id.
            return right.id.CompareTo(left.id);
        }
            );

        return groupMemList;
    }

    public static List<GroupMemInfo> SortGroupMemFir(List<GroupMemInfo> groupMemList)
    {
        groupMemList.Sort((GroupMemInfo left, GroupMemInfo right) =>
        {
            // Descending power: larger values first.
            return right.power.CompareTo(left.power);
        }
            );

        return groupMemList;
    }

    public static List<GroupMemInfo> SortGroupMemContri(List<GroupMemInfo> groupMemList)
    {
        groupMemList.Sort((GroupMemInfo left, GroupMemInfo right) =>
        {
            // Descending contrib.
            return right.contrib.CompareTo(left.contrib);
        }
            );

        return groupMemList;
    }

    public static List<GroupMemInfo> SortGroupMemcarreer(List<GroupMemInfo> groupMemList)
    {
        groupMemList.Sort((GroupMemInfo left, GroupMemInfo right) =>
        {
            // Descending career.
            return right.career.CompareTo(left.career);
        }
            );

        return groupMemList;
    }

    /// <summary>
    /// 公会science按party_level排序
    /// </summary>
    /// <param name="scienceList">scienceList</param>
    /// <returns>scienceList</returns>
    public static List<GroupScienceInfo> SortGroupScience(List<GroupScienceInfo> scienceList)
    {
        scienceList.Sort((GroupScienceInfo left, GroupScienceInfo right) =>
        {
            // Ascending party_level.
            return left.party_level.CompareTo(right.party_level);
        }
            );

        return scienceList;
    }
    #endregion

    #region 每日签到 累计签到排序
    public static List<ActivitInfo> SortActivitInfo(List<ActivitInfo> info)
    {
        info.Sort((ActivitInfo left, ActivitInfo righ) =>
        {
            // Ascending id, in place.
            return left.id.CompareTo(righ.id);
        }
            );
        return info;
    }

    //7天登陆排序
    public static List<ActivitInfo> SortSevenActivitInfo(List<ActivitInfo> info, out int countDay)
    {
        // countDay ends as the number of received entries. The list is reordered in place with
        // unreceived entries first, each part by id ascending. Example: ids 3, 1, 2 with received
        // flags true, false, true give countDay 2 and the order 1, 2, 3.
        countDay = 0;
        List<ActivitInfo> hasGet = new List<ActivitInfo>();
        List<ActivitInfo> noGet = new List<ActivitInfo>();
        for (int i = 0; i < info.Count; i++)
        {
            if (info[i].received)
            {
                hasGet.Add(info[i]);
            }
            else
            {
                noGet.Add(info[i]);
            }
        }
        countDay = hasGet.Count;
        SortActivitInfo(hasGet);
        SortActivitInfo(noGet);
        info.Clear();
        info.AddRange(noGet);
        info.AddRange(hasGet);
        return info;
    }
    #endregion

    #region 每日签到 累计签到 时装展示 个人信息展示
    public static List<ActivityTagInfo> SortActivityTagInfo(List<ActivityTagInfo> infoAct)
    {
        infoAct.Sort((ActivityTagInfo left, ActivityTagInfo righ) =>
        {
            // Ascending tag, in place.
            return left.tag.CompareTo(righ.tag);
        }
            );
        return infoAct;
    }
    #endregion

    #region 通灵阵---贡献列表排序
    public static List<ContribuInfo> SortContributeInfo(List<ContribuInfo> contributeInfoList)
    {
        contributeInfoList.Sort((ContribuInfo left, ContribuInfo right) =>
        {
            // Ascending id, in place.
            return left.id.CompareTo(right.id);
        }
            );
        return contributeInfoList;
    }

    #endregion 

    #region 消息排序
    public static List<MessageItem> SortGroupMessage(List<MessageItem> messageList)
    {
        messageList.Sort((MessageItem left, MessageItem right) =>
        {
            // Descending time: larger time values first.
            return right.time.CompareTo(left.time);
        }
            );

        return messageList;
    }
    #endregion

    
    
    /// <summary>
    /// 根据类型，把数据进行数据类型转化
    /// </summary>
    /// <param name="item">item</param>
    /// <param name="type">GroupMenInfoType</param>
    /// <returns></returns>
    public static byte[] GetGroupMemInfoBytes(GroupMemInfo item,GroupMenInfoType type)
    {
        // Key bytes for CheckGroupMemItem, read from the same field that the matching sorter in
        // GetMemInfoSortBuild orders by; an unlisted type gives null.
        byte[] rstInfo = null;
        switch (type)
        {
            case GroupMenInfoType.FIR:
                rstInfo = BitConverter.GetBytes(item.power);
                break;
            case GroupMenInfoType.CAREER:
                rstInfo = BitConverter.GetBytes(item.career);
                break;
            case GroupMenInfoType.CONTRI:
                rstInfo = BitConverter.GetBytes(item.contrib);
                break;
            default:
                rstInfo = null;
                break;
        }

        return rstInfo;
    }

    /// <summary>
    /// 查找一样的数据，并插入节点
    /// </summary>
    /// <param name="sortType"></param>
    /// <param name="memList"></param>
    private static void CheckGroupMemItem(GroupMenInfoType sortType, List<GroupMemInfo> memList, SortNode<List<GroupMemInfo>> sortNode)
    {
        // Same run-splitting as CheckUnit: consecutive members with equal key bytes share one
        // child node, added in list order.
        byte[] refInfo = null;
        List<List<GroupMemInfo>> checkList = new List<List<GroupMemInfo>>();
        List<GroupMemInfo> checkItemList = new List<GroupMemInfo>();

        // check
        for (int i = 0; i < memList.Count; ++i)
        {
            if (i == 0)
            {
                refInfo = GetGroupMemInfoBytes(memList[i], sortType);
                checkItemList.Add(memList[i]);
            }
            else
            {
                // check
                byte[] curInfo = GetGroupMemInfoBytes(memList[i], sortType);
                if (System.Linq.Enumerable.SequenceEqual(refInfo, curInfo) == false)
                {
                    refInfo = GetGroupMemInfoBytes(memList[i], sortType);

                    // new one
                    checkList.Add(checkItemList);
                    checkItemList = new List<GroupMemInfo>();
                }

                checkItemList.Add(memList[i]);
            }
        }
        if (checkItemList.Count > 0)
        {
            checkList.Add(checkItemList);
        }

        // build new SortNode
        for (int i = 0; i < checkList.Count; ++i)
        {
            SortNode<List<GroupMemInfo>> sortItemNode = new SortNode<List<GroupMemInfo>>(checkList[i]);
            sortNode.InsertNode(sortItemNode);
        }
    }

    /// <summary>
    /// 根据战斗力排序
    /// </summary>
    /// <param name="memInfoList">memInfoList</param>
    /// <returns>memInfoList</returns>
    public static List<GroupMemInfo> SortGroupMemInfoList(List<GroupMemInfo> memInfoList)
    {
        // Reorders memInfoList in place by power descending, then career descending, then contrib
        // descending. The root's payload is memInfoList, so the first pass sorts the caller's list
        // directly.
        SortNode<List<GroupMemInfo>> sortNode = new SortNode<List<GroupMemInfo>>(memInfoList);
        sortNode.SetRoot(true);

        // fir
        CheckGroupMemItem(GroupMenInfoType.FIR, GetMemInfoSortBuild(sortNode.node, GroupMenInfoType.FIR), sortNode);

        SortNode<List<GroupMemInfo>>[] rstArray = sortNode.GetLeafList();
        if (rstArray != null)
        {
            // career
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        // Career only splits members already tied on power.
                        CheckGroupMemItem(GroupMenInfoType.CAREER, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.CAREER), rstArray[i]);
                    }
                }
            }

            rstArray = sortNode.GetLeafList();
            // contrib
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        CheckGroupMemItem(GroupMenInfoType.CONTRI, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.CONTRI), rstArray[i]);
                    }
                }
            }

            // Every leaf holds a new list from CheckGroupMemItem, except for an empty input, where
            // the root is its own empty leaf, so clearing before the flatten loses nothing.
            memInfoList.Clear();

            rstArray = sortNode.GetLeafList();
            if (rstArray != null)
            {
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        for (int j = 0; j < rstArray[i].node.Count; ++j)
                        {
                            memInfoList.Add(rstArray[i].node[j]);
                        }
                    }
                }
            }
        }

        return memInfoList;
    }

    /// <summary>
    /// 根据贡献排序
    /// </summary>
    /// <param name="memInfoList">memInfoList</param>
    /// <returns>memInfoList</returns>
    public static List<GroupMemInfo> SortConGroupMemInfoList(List<GroupMemInfo> memInfoList)
    {
        // Same tree passes as SortGroupMemInfoList, but with the keys contrib descending, then
        // power descending, then career descending.
        SortNode<List<GroupMemInfo>> sortNode = new SortNode<List<GroupMemInfo>>(memInfoList);
        sortNode.SetRoot(true);

        // contrib

        CheckGroupMemItem(GroupMenInfoType.CONTRI, GetMemInfoSortBuild(sortNode.node, GroupMenInfoType.CONTRI), sortNode);

        SortNode<List<GroupMemInfo>>[] rstArray = sortNode.GetLeafList();
        if (rstArray != null)
        {
            // fir
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        // Power only splits members already tied on contrib.
                        CheckGroupMemItem(GroupMenInfoType.FIR, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.FIR), rstArray[i]);
                    }
                }
            }

            rstArray = sortNode.GetLeafList();
            // career
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        CheckGroupMemItem(GroupMenInfoType.CAREER, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.CAREER), rstArray[i]);
                    }
                }
            }

            memInfoList.Clear();

            rstArray = sortNode.GetLeafList();
            if (rstArray != null)
            {
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        for (int j = 0; j < rstArray[i].node.Count; ++j)
                        {
                            memInfoList.Add(rstArray[i].node[j]);
                        }
                    }
                }
            }
        }

        return memInfoList;
    }

    /// <summary>
    /// 根据职务排序
    /// </summary>
    /// <param name="memInfoList">memInfoList</param>
    /// <returns>memInfoList</returns>
    public static List<GroupMemInfo> SortCarGroupMemInfoList(List<GroupMemInfo> memInfoList)
    {
        // Same tree passes with the keys career descending, then power descending, then contrib
        // descending.
        SortNode<List<GroupMemInfo>> sortNode = new SortNode<List<GroupMemInfo>>(memInfoList);
        sortNode.SetRoot(true);

        // career

        CheckGroupMemItem(GroupMenInfoType.CAREER, GetMemInfoSortBuild(sortNode.node, GroupMenInfoType.CAREER), sortNode);

        SortNode<List<GroupMemInfo>>[] rstArray = sortNode.GetLeafList();
        if (rstArray != null)
        {
            // fir
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        // Power only splits members already tied on career.
                        CheckGroupMemItem(GroupMenInfoType.FIR, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.FIR), rstArray[i]);
                    }
                }
            }

            rstArray = sortNode.GetLeafList();
            // contrib
            for (int i = 0; i < rstArray.Length; ++i)
            {
                if (rstArray[i] != null)
                {
                    if (rstArray[i].node.Count > 1)
                    {
                        CheckGroupMemItem(GroupMenInfoType.CONTRI, GetMemInfoSortBuild(rstArray[i].node, GroupMenInfoType.CONTRI), rstArray[i]);
                    }
                }
            }

            memInfoList.Clear();

            rstArray = sortNode.GetLeafList();
            if (rstArray != null)
            {
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        for (int j = 0; j < rstArray[i].node.Count; ++j)
                        {
                            memInfoList.Add(rstArray[i].node[j]);
                        }
                    }
                }
            }
        }

        return memInfoList;
    }

    #region 通灵阵
    public static List<TroopArmyInfo> SortTroopArmyList(List<TroopArmyInfo> TroopArmyInfoList)
    {
        TroopArmyInfoList.Sort((TroopArmyInfo left, TroopArmyInfo right) =>
        {
            // Descending might: larger values first.
            return right.might.CompareTo(left.might);
        }
         );

        return TroopArmyInfoList;
    }
    #endregion

    #region 工会战-战报
    public static List<CSProtoData.GVGBattleInfo> SortBattleTime(List<CSProtoData.GVGBattleInfo> battleInfoList)
    {
        battleInfoList.Sort((CSProtoData.GVGBattleInfo left, CSProtoData.GVGBattleInfo right) =>
        {
            // Descending time: larger values first.
            return right.time.CompareTo(left.time);
        });

        return battleInfoList;
    }
    #endregion

    #region 工会战-军队
    /// <summary>
    /// Reorders armyInfo in place: online entries first, then offline ones, each part sorted by
    /// might descending.
    /// </summary>
    public static List<TroopArmyInfo> SortTroopArmyInfo(List<TroopArmyInfo> armyInfo)
    {
        List<TroopArmyInfo> onlineInfo = new List<TroopArmyInfo>();
        List<TroopArmyInfo> unOnlineInfo = new List<TroopArmyInfo>();
        for (int i = 0; i < armyInfo.Count; i++)
        {
            if (armyInfo[i].online)
            {
                onlineInfo.Add(armyInfo[i]);
            }
            else
            {
                unOnlineInfo.Add(armyInfo[i]);
            }
        }
        onlineInfo.Sort((TroopArmyInfo left, TroopArmyInfo right) =>
        {
            return right.might.CompareTo(left.might);
        });
        unOnlineInfo.Sort((TroopArmyInfo left, TroopArmyInfo right) =>
        {
            return right.might.CompareTo(left.might);
        });

        // Both partitions already hold every entry, so clearing before AddRange is safe.
        armyInfo.Clear();
        armyInfo.AddRange(onlineInfo);
        armyInfo.AddRange(unOnlineInfo);
        return armyInfo;
    }
    #endregion


    #region 充值标签排序
    public static List<RechargeTagDetail> SortRechargeTagInfo(List<RechargeTagDetail> recharge)
    {
        recharge.Sort((RechargeTagDetail left, RechargeTagDetail right) =>
        {
            return left.tag.CompareTo(right.tag);
        });

        return recharge;
    }
    #endregion

    #region 返利Ui道具资源排序
    public static List < RestitutionItem> SortNoResRestitutionItem (List<RestitutionItem> itemList)
    {
        // Descending ItemProp of the ItemInfo that Table.GetItemInfo fills for each itemID. The
        // lookup runs twice per comparison, so sorting n items performs on the order of n log n
        // lookups.
        itemList.Sort((RestitutionItem left, RestitutionItem right) =>
        {
            ItemInfo infoLeft;
            infoLeft = default(ItemInfo);
            ItemInfo infoRight;
            infoRight = default(ItemInfo);
            Table.GetItemInfo(left.itemID, out infoLeft);
            Table.GetItemInfo(right.itemID, out infoRight);
            return infoRight.ItemProp.CompareTo(infoLeft.ItemProp);
        });
        return itemList;
    }
    /// <summary>
    /// Reorders itemList in place. Entries whose itemID is strictly between 41990000 and 41990009
    /// come first, in input order. All other entries follow, ordered by ItemProp descending.
    /// Example: ids 41990003, 500 and 41990009 put 41990003 first, then 500 and 41990009 in
    /// ItemProp order, because 41990009 is outside the open range.
    /// </summary>
    public static List<RestitutionItem> SortRestitutionList(List<RestitutionItem> itemList)
    {
        // An empty list is returned unchanged.
        if (itemList.Count > 0)
        {
            List<RestitutionItem> resRestItemList = new List<RestitutionItem>();
            List<RestitutionItem> noResRestItemList = new List<RestitutionItem>();
            for (int i = 0; i < itemList.Count; i++)
            {
                RestitutionItem item = itemList[i];
                if (item.itemID > 41990000 && itemList[i].itemID < 41990009)
                {
                    resRestItemList.Add(itemList[i]);
                }
                else
                {
                    noResRestItemList.Add(itemList[i]);
                }
            }
            if (noResRestItemList.Count > 0)
            {
                // SortNoResRestitutionItem sorts in place and returns the same list, so this
                // assignment keeps the same object.
                noResRestItemList = SortNoResRestitutionItem(noResRestItemList);
            }
            // Both partitions already hold every entry, so the caller's list can be cleared and
            // rebuilt.
            itemList.Clear();
            itemList.AddRange(resRestItemList);
            itemList.AddRange(noResRestItemList);
        }
        return itemList;
    }
    #endregion

    #region 招募兵团
    /// <summary>
    /// Returns a new list ordered by rank descending, then the TYPE and ID passes. unitInfoList is
    /// sorted in place by rank as a side effect. An empty input gives an empty list.
    /// </summary>
    public static List<UnitInfo> SortFactoryUnitList(List<UnitInfo> unitInfoList)
    {
        List<UnitInfo> rstList = new List<UnitInfo>();

        if (unitInfoList.Count > 0)
        {
            SortNode<List<UnitInfo>> SortHasNode = new SortNode<List<UnitInfo>>(unitInfoList);
            SortHasNode.SetRoot(true);

            // rank
            CheckUnitInfoItem(UnitInfoItemType.RANK, SortUnitInfoRank(unitInfoList), SortHasNode);

            SortNode<List<UnitInfo>>[] rstArray = SortHasNode.GetLeafList();

            if (rstArray != null)
            {
                // type
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            // Only rank groups with two or more entries are split further.
                            CheckUnitInfoItem(UnitInfoItemType.TYPE, SortUnitInfoArmyType(rstArray[i].node), rstArray[i]);
                        }
                    }
                }

                rstArray = SortHasNode.GetLeafList();
                // tid
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        if (rstArray[i].node.Count > 1)
                        {
                            CheckUnitInfoItem(UnitInfoItemType.ID, SortUnitInfoID(rstArray[i].node), rstArray[i]);
                        }
                    }
                }
            }

            // Flatten in leaf order; each leaf's entries keep the order the last pass left them
            // in.
            rstArray = SortHasNode.GetLeafList();

            if (rstArray != null)
            {
                for (int i = 0; i < rstArray.Length; ++i)
                {
                    if (rstArray[i] != null)
                    {
                        for (int j = 0; j < rstArray[i].node.Count; ++j)
                        {
                            rstList.Add(rstArray[i].node[j]);
                        }
                    }
                }
            }
        }

        return rstList;
    }
    #endregion

    #region 技能排序
    public static List<SkillItem> SortSkillItem(List<SkillItem> skillItemList)
    {
        skillItemList.Sort((SkillItem left, SkillItem right) =>
        {
            // Descending unlockLv: higher unlock levels first.
            return right.unlockLv.CompareTo(left.unlockLv);
        });

        return skillItemList;
    }
    #endregion
}

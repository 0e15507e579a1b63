/*
 * Tests for the generic inventory types: Inventory, FixedSizeInventory and their JSON serializers.
 * Each test builds its own inventory, drives its counts through add, increment, set and remove
 * calls, then asserts the counts, limits, raised events and thrown exceptions. Some tests also
 * serialize the inventory to JSON and read it back before asserting, so the values checked are the
 * ones that survived the round trip.
 */
using System;
using System.Collections.Generic;
using Alvotia.Inventory;
using Beldabex;
using Xunit;

namespace Beldabex.Tests
{
    public class AlvotiaInventoryTests : EngineTest
    {
        [Fact]
        public void InventoryCountsItemsAndSurvivesAJsonRoundTrip()
        {
            Inventory<ItemData> inventory = new Inventory<ItemData>();
            // Judging by the asserts below, the entry's arguments are count, min and max, so coins
            // start at 50 within 0 to 100, with tag 1.
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("coins", 1), 50, 0, 100));
            // The missing "seeds" entry is created because the fourth argument allows it, and the
            // test later reads back tag 2 from the fifth argument.
            inventory.IncrementCount("seeds", 3, null, true, 2);
            inventory.IncrementCount("coins", -20);
            inventory.IncrementCount("gems", 1);
            Assert.True(inventory.RemoveEntry("gems"));

            InventoryJsonSerializer<Inventory<ItemData>, ItemData> serializer = new InventoryJsonSerializer<Inventory<ItemData>, ItemData>("inventory");
            Inventory<ItemData> loaded = serializer.Deserialize(serializer.Serialize(inventory));

            // "gems" was removed, leaving two entries; 30 coins plus 3 seeds make the item count
            // of 33.
            Assert.Equal(2, loaded.EntryCount);
            Assert.Equal(33L, loaded.ItemCount);
            Assert.Equal(30, loaded.GetCount("coins"));
            Assert.Equal(100, loaded.GetMax("coins"));
            Assert.Equal(1, loaded.GetItemData("coins").Tag);
            Assert.Equal(3, loaded.GetCount("seeds"));
            Assert.Equal(2, loaded.GetItemData("seeds").Tag);
            Assert.False(loaded.Contains("gems"));
        }

        [Fact]
        public void HardSizedInventoryTakesItemsUpToItsSizeAndNoMore()
        {
            FixedSizeInventory<ItemData> inventory = new FixedSizeInventory<ItemData>(10);
            inventory.IsHardSizeLimit = true;
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("pots"), 6));

            // The inventory holds 6 pots, so adding 5 vases would make 11, over the size of 10.
            // TryAddEntry refuses it and AddEntry throws.
            Assert.False(inventory.TryAddEntry(new InventoryEntry<ItemData>(new ItemData("vases"), 5)));
            Assert.Throws<ArgumentOutOfRangeException>(() => inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("vases"), 5)));
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("vases"), 1));
            // The single vase brings the total to 7, so 2 more pots fit and make 8 pots and 9
            // items. Adding 2 again would make 11, so it throws and leaves the count at 8.
            Assert.Equal(8, inventory.IncrementCount("pots", 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => inventory.IncrementCount("pots", 2));

            Assert.Equal(8, inventory.GetCount("pots"));
            Assert.Equal(9L, inventory.ItemCount);
        }

        [Fact]
        public void CountsStayWithinMinAndMaxAndTheLimitEventsFireOnReachingThem()
        {
            Inventory<ItemData> inventory = new Inventory<ItemData>();
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("water"), 5, 2, 10));
            List<string> log = new List<string>();
            inventory.InventoryUpdatedEvent += (id, count, origin, inv) => log.Add("updated " + count);
            inventory.ExtendedInventoryUpdatedEvent += (id, count, inc, origin, inv) => log.Add("increment " + inc);
            inventory.ItemMaxReachedEvent += (id, count, origin, inv) => log.Add("max " + count);
            inventory.ItemMinReachedEvent += (id, count, origin, inv) => log.Add("min " + count);

            // 11 is above the max of 10, and 5 - 4 = 1 is below the min of 2. Both calls throw
            // without changing the count or raising any event.
            Assert.Throws<ArgumentOutOfRangeException>(() => inventory.SetCount("water", 11));
            Assert.Throws<ArgumentOutOfRangeException>(() => inventory.IncrementCount("water", -4));
            Assert.Equal(5, inventory.GetCount("water"));
            Assert.Empty(log);

            // Reaching exactly 10 raises the max event first, then the updated event, then the
            // extended event with the increment.
            Assert.Equal(10, inventory.IncrementCount("water", 5));
            // At the max, the clamped +3 changes nothing and logs no event. The -20 clamps to the
            // min of 2, so the extended event reports the real change of -8, not -20.
            Assert.Equal(10, inventory.IncrementCountAndClamp("water", 3));
            Assert.Equal(2, inventory.IncrementCountAndClamp("water", -20));

            Assert.Equal(new[] { "max 10", "updated 10", "increment 5", "min 2", "updated 2", "increment -8" }, log);
        }

        [Fact]
        public void MissingEntriesAreCreatedOnlyWhenAskedAndOverflowClampsToTheIntRange()
        {
            Inventory<ItemData> inventory = new Inventory<ItemData>();

            // With no entry present, reads and unclamped changes throw unless creation is allowed.
            // The clamped increment returns 0 without creating the entry, and an empty id throws.
            Assert.Throws<ArgumentException>(() => inventory.GetCount("bulbs"));
            Assert.Throws<ArgumentException>(() => inventory.IncrementCount("bulbs", 1, null, false));
            Assert.Throws<ArgumentException>(() => inventory.SetCount("bulbs", 1, null, false));
            Assert.Equal(0, inventory.IncrementCountAndClamp("bulbs", 1, null, false));
            Assert.Throws<ArgumentException>(() => inventory.IncrementCount("", 1));
            Assert.Equal(0, inventory.EntryCount);

            inventory.SetCount("bulbs", int.MaxValue - 1);
            // int.MaxValue - 1 plus 5 clamps to int.MaxValue instead of wrapping to a negative
            // number.
            Assert.Equal(int.MaxValue, inventory.IncrementCount("bulbs", 5));
            // Adding an id that already exists throws; with the second argument true, the entry is
            // replaced and its count becomes 1.
            Assert.Throws<ArgumentException>(() => inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("bulbs"), 1)));
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("bulbs"), 1), true);
            Assert.Equal(1, inventory.GetCount("bulbs"));

            bool reset = false;
            inventory.InventoryResetEvent += inv => reset = true;
            inventory.RemoveAll();
            Assert.True(reset);
            Assert.Equal(0, inventory.EntryCount);
        }

        [Fact]
        public void SerializerWritesTagsThroughTheConverterAndReadsThemBack()
        {
            Inventory<ItemData> inventory = new Inventory<ItemData>();
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("rose_seed", (int)BeldabexResources.BeldabexTag.Seed), 4, 1, 9));
            InventoryJsonSerializer<Inventory<ItemData>, ItemData> serializer = new InventoryJsonSerializer<Inventory<ItemData>, ItemData>("res");

            string json = serializer.Serialize(inventory, BeldabexTagConverter.Get());
            Inventory<ItemData> loaded = serializer.Deserialize(json, BeldabexTagConverter.Get());

            // With the converter, the tag is written as its string name rather than its number,
            // and the same converter turns it back into the number on load.
            Assert.Contains("\"" + BeldabexResources.TagToString(BeldabexResources.BeldabexTag.Seed) + "\"", json);
            Assert.Equal((int)BeldabexResources.BeldabexTag.Seed, loaded.GetItemData("rose_seed").Tag);
            Assert.Equal(4, loaded.GetCount("rose_seed"));
            Assert.Equal(1, loaded.GetMin("rose_seed"));
            Assert.Equal(9, loaded.GetMax("rose_seed"));

            // Counts outside the limits are clamped on load, a negative max means none; a missing root or entries key loads nothing.
            Inventory<ItemData> clamped = serializer.Deserialize("{\"res\":{\"entries\":[{\"id\":\"a\",\"tag\":\"-1\",\"count\":\"50\",\"min\":\"0\",\"max\":\"20\"},{\"id\":\"b\",\"count\":\"-3\"},{\"id\":\"c\",\"count\":\"5\",\"max\":\"-1\"}]}}");
            // "a" is clamped from 50 to its max of 20. "b" goes from -3 to 0, and with no max
            // given it gets int.MaxValue.
            Assert.Equal(20, clamped.GetCount("a"));
            Assert.Equal(0, clamped.GetCount("b"));
            Assert.Equal(int.MaxValue, clamped.GetMax("b"));
            Assert.Equal(5, clamped.GetCount("c"));
            Assert.Equal(int.MaxValue, clamped.GetMax("c"));
            Assert.Null(serializer.Deserialize("{\"other\":{}}"));
            Assert.Null(serializer.Deserialize("{\"res\":{}}"));
        }

        [Fact]
        public void SerializerReadsEntriesBackIntoAnItemDataSubclass()
        {
            InventoryJsonSerializer<Inventory<GreenhouseItemData>, GreenhouseItemData> serializer = new InventoryJsonSerializer<Inventory<GreenhouseItemData>, GreenhouseItemData>("res");

            // The tag and count arrive as strings and are parsed into ints on the subclass's item
            // data.
            Inventory<GreenhouseItemData> loaded = serializer.Deserialize("{\"res\":{\"entries\":[{\"id\":\"rose\",\"tag\":\"3\",\"count\":\"5\"}]}}");

            Assert.Equal("rose", loaded.GetItemData("rose").ID);
            Assert.Equal(3, loaded.GetItemData("rose").Tag);
            Assert.Equal(5, loaded.GetCount("rose"));
        }

        [Fact]
        public void FixedSizeSerializerKeepsTheSizeAndTheSizeCannotShrinkUnderAHardLimit()
        {
            FixedSizeInventory<ItemData> inventory = new FixedSizeInventory<ItemData>(12);
            inventory.AddEntry(new InventoryEntry<ItemData>(new ItemData("tulip"), 7));
            FixedSizeInventoryJsonSerializer<FixedSizeInventory<ItemData>, ItemData> serializer = new FixedSizeInventoryJsonSerializer<FixedSizeInventory<ItemData>, ItemData>("greenhouse");

            FixedSizeInventory<ItemData> loaded = serializer.Deserialize(serializer.Serialize(inventory));
            Assert.Equal(12L, loaded.Size);
            Assert.Equal(7, loaded.GetCount("tulip"));

            List<long> sizes = new List<long>();
            loaded.InventoryChangedSizeEvent += (size, inv) => sizes.Add(size);
            loaded.IsHardSizeLimit = true;
            // Under a hard limit the size cannot drop below the 7 tulips held. Setting 7 twice
            // raises the size event only once, as the asserted list shows.
            Assert.Throws<ArgumentException>(() => loaded.SetSize(6));
            loaded.SetSize(7);
            loaded.SetSize(7);
            loaded.IsHardSizeLimit = false;
            // Without the hard limit, the size can drop below the held count. The later increment
            // to 12 tulips over a size of 3 does not throw.
            loaded.SetSize(3);
            Assert.Equal(new List<long> { 7, 3 }, sizes);
            loaded.IncrementCount("tulip", 5);
            Assert.Equal(12, loaded.GetCount("tulip"));
        }
    }
}

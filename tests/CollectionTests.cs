/*
 * Tests that getArray gives the item names of a named collection, or null for an unknown name. It
 * also checks that getArray leaves that array in the static collectionItems, which
 * getArrayNameIndex then reads by zero-based index. Because that state is shared, getArray has to
 * run before getArrayNameIndex.
 */
using System;
using Xunit;

// Collection's name lookups and the state shared by its two calls.
public class CollectionTests
{
    /// <summary>
    /// Each row gives a collection name, its item count and its last name, which is read at index
    /// count - 1.
    /// </summary>
    [Theory]
    [InlineData("Simplefit", 1, "Fit")]
    [InlineData("Smartfit", 29, "Aero")]
    [InlineData("Jewelry", 3, "Blossom")]
    [InlineData("Brand", 1, "StarTrek")]
    public void GetArrayListsEachCollection(string name, int count, string last)
    {
        string[] items = Collection.getArray(name);
        Assert.Equal(count, items.Length);
        Assert.Equal(last, items[count - 1]);
    }

    [Fact]
    public void UnknownCollectionGivesNull()
    {
        // A known lookup runs first, so the null below holds even when collectionItems is already
        // set.
        Collection.getArray("Jewelry");
        Assert.Null(Collection.getArray("Nope"));
    }

    [Fact]
    public void NameIndexAfterGetArrayThenReusesLastArray()
    {
        Collection.getArray("Smartfit");
        // Index 1 gives the second Smartfit name, so the index is zero-based.
        Assert.Equal("Storm", Collection.getArrayNameIndex(1));
        string[] last = Collection.collectionItems;
        Assert.Equal("Aero", Collection.getArrayNameIndex(28));
        // getArrayNameIndex reads the array getArray left behind and does not build a new one.
        Assert.Same(last, Collection.collectionItems);
    }

    [Fact]
    public void IndexOutsideTheArrayThrows()
    {
        Collection.getArray("Jewelry");
        // Jewelry has three items, so index 3 is one past the end and the plain array access
        // throws.
        Assert.Throws<IndexOutOfRangeException>(() => Collection.getArrayNameIndex(3));
    }
}

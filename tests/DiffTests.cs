/*
 * Checks both comparers with small string lists: ArrayDiff's semicolon-joined differences and its
 * shortcut for the same array, then ChangeTable's results after clearing only B and after clearing
 * both lists.
 */
using Diff;
using Xunit;

public class DiffTests
{
    [Fact]
    public void ArrayDiff_GivesWhatEachSideLacks()
    {
        var d = new ArrayDiff { Left = new[] { "a", "b", "c" }, Right = new[] { "b", "d", "e", "d" } };
        Assert.Equal("d;e;d", d.add_cmp());
        Assert.Equal("a;c", d.del_cmp());
        d.Right = d.Left;
        Assert.Equal("", d.add_cmp());
        Assert.Equal("", d.del_cmp());
    }

    [Fact]
    public void ChangeTable_ComparesAAndB()
    {
        var t = new ChangeTable();
        t.Add_A("x"); t.Add_A("y");
        t.Add_B("y"); t.Add_B("z"); t.Add_B("z");
        Assert.Equal(new object[] { "z" }, t.Cmp_Add().ToArray());
        Assert.Equal(new object[] { "x" }, t.Cmp_Del().ToArray());

        t.Clear_B();
        // A still holds x and y here, so B {x} adds nothing and drops y.
        t.Add_B("x");
        Assert.Empty(t.Cmp_Add());
        Assert.Equal(new object[] { "y" }, t.Cmp_Del().ToArray());

        t.Clear_AB();
        // With A empty, w counts as new and nothing is missing.
        t.Add_B("w");
        Assert.Equal(new object[] { "w" }, t.Cmp_Add().ToArray());
        Assert.Empty(t.Cmp_Del());
    }
}

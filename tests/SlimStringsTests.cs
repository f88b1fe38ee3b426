/*
 * Tests the SlimStrings helpers: ID-number checks, which set both a status value and a status text
 * on the validator after each call; parsing separated text into int arrays; finding a shared value
 * between two arrays; and small string helpers. The last test runs inside MessageBoxCloser because
 * the check it calls shows a message.
 */
using SlimStrings;
using Xunit;

public class SlimStringsTests
{
    [Fact]
    public void ValidateID_GivesStatusAndHebrewText()
    {
        IDValidator v = new IDValidator();
        Assert.Equal(IDValidator.TzStatus.R_VALID, v.ValidateID("123456782"));
        Assert.Equal("ת.ז. תקינה", v.ValidHedStatus);
        Assert.Equal(IDValidator.TzStatus.R_VALID, v.ValidateID("12345674")); // padded to 012345674
        // Differs from the valid number only in its last digit, which makes it invalid.
        Assert.Equal(IDValidator.TzStatus.R_NOT_VALID, v.ValidateID("123456789"));
        Assert.Equal("ת.ז. לא תקינה", v.ValidHedStatus);
        Assert.Equal(IDValidator.TzStatus.R_ELEGAL_INPUT, v.ValidateID("12a456782"));
        Assert.Equal("קלט שגוי", v.ValidHedStatus);
        // Four digits are rejected outright, while eight digits are accepted.
        Assert.Equal(IDValidator.TzStatus.R_ELEGAL_INPUT, v.ValidateID("1234"));
    }

    [Fact]
    public void Arrays_ParseListsAndFindCommonValue()
    {
        Arrays a = new Arrays();
        Assert.Equal(new[] { 10, 23, 46 }, a.ConvertStringSeperatedToIntArray("10,23,46", ","));
        // A trailing separator is ignored.
        Assert.Equal(new[] { 10, 23 }, a.ConvertStringSeperatedToIntArray("10,23,", ","));
        Assert.Null(a.ConvertStringSeperatedToIntArray("", ","));
        // An empty item between two separators makes the whole result null, as empty input does.
        Assert.Null(a.ConvertStringSeperatedToIntArray("1,,2", ","));
        Assert.True(a.CheckIfTowIntArraysHasOneValIncommon(new[] { 1, 2, 3 }, new[] { 9, 3 }));
        Assert.False(a.CheckIfTowIntArraysHasOneValIncommon(new[] { 1, 2 }, new[] { 9 }));
        // A null array gives false instead of throwing.
        Assert.False(a.CheckIfTowIntArraysHasOneValIncommon(null, new[] { 1 }));
    }

    [Fact]
    public void StringHelpers()
    {
        ClassStringFunc f = new ClassStringFunc();
        Assert.Equal("ab", f.GetStringUntillChar("ab-cd", "-"));
        // Returns the text between the first and second separator.
        Assert.Equal("bc", f.GetStringFromChar("a-bc-d", "-"));
        Assert.Equal(2, f.GetStringCountChar("a-b-c", "-"));
        Assert.True(f.CheckIfStringContainsNumbers("ab3"));
        Assert.False(f.CheckIfStringContainsNumbers("abc"));
        // Replacement starts at index 2, so the dot at index 1 is kept.
        Assert.Equal("a.b_c_", f.ReplaceCharFromIndex("a.b.c.", 2, ".", "_"));
        Assert.Equal("cba", f.FlipString("abc"));
        Assert.Equal("00042", f.CompleteStringWithCharForMaxLength("42", '0', 5));
        // Padding goes on the left up to the given length.
        Assert.Equal("**ab", f.CompleteStringWithCharForMaxLength("ab", '*', 4));
        // Doubles each single quote.
        Assert.Equal("O''Brien", f.FixComma("O'Brien"));
    }

    [Fact]
    public void GetStringFromCharLimited_StopsAtTheLimit()
    {
        ClassStringFunc f = new ClassStringFunc();
        Assert.Equal("bc", f.GetStringFromCharLimited("a-bcd-e", "-", 2));
        // A limit past the end returns the rest after the first separator, with later separators
        // removed.
        Assert.Equal("bcde", f.GetStringFromCharLimited("a-bcd-e", "-", 9));
    }

    [Fact]
    public void UnwantedChars_ShowMessageAndReturnTrue()
    {
        ClassStringFunc f = new ClassStringFunc();
        // Spaces, digits and dots are allowed, while a colon is not.
        Assert.False(f.CheckIfStringContainsUnwantedChars("report 2024.pdf"));
        bool result = false;
        string shown = MessageBoxCloser.Run(() => result = f.CheckIfStringContainsUnwantedChars("a:b"));
        Assert.True(result);
        Assert.StartsWith("Error Input String: The text contains wrong charachters", shown);
    }
}

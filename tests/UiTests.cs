/*
 * Checks small UI scripts: settings applied on the first frame, a popup that fills two child texts
 * and destroys itself on confirm, TextMeshPro input validators fed one character at a time, and
 * the dropdown sample's result text.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DemoScene;

public class UiTests : SceneTest
{
    [Fact]
    public void GameSettingsApplyVolumeAndFrameRateAtStart()
    {
        var settings = Make("Settings").AddComponent<GameSettings>();
        (settings.volume, settings.targetFrameRate) = (0.25f, 30);
        // After one frame the values have reached the global audio volume and the target frame
        // rate.
        Host.Frame();
        Assert.Equal((0.25f, 30), (AudioListener.volume, Application.targetFrameRate));
    }

    [Fact]
    public void PopupMessageFillsItsTextsAndClosesOnConfirm()
    {
        var popup = Make("Popup").AddComponent<PopupMessage>();
        var heading = Make("Heading", Vector3.zero, popup.transform).AddComponent<Text>();
        var message = Make("Message", Vector3.zero, popup.transform).AddComponent<Text>();
        popup.Set("Saved", "Your progress was saved.");
        Assert.Equal(("Saved", "Your progress was saved."), (heading.text, message.text));
        popup.OnConfirm();
        // Destroy takes effect at the end of the frame, so a frame runs before checking that the
        // popup and its child are gone.
        Host.Frame();
        Assert.True(popup == null && heading == null);
    }

    /// <summary>
    /// Feeds each character the way a text field would, passing the text and the caret by reference
    /// through every call, and returns the final pair.
    /// </summary>
    static (string text, int pos) Type(TMP_InputValidator validator, string typed)
    {
        string text = "";
        int pos = 0;
        foreach (char ch in typed) validator.Validate(ref text, ref pos, ch);
        return (text, pos);
    }

    [Fact]
    public void ValidatorsTakeDigitsAndBuildAPhoneNumber()
    {
        // Letters, dashes and spaces are dropped; only digits are kept.
        Assert.Equal(("2024", 4), Type(new TMP_DigitValidator(), "2a0-2 4"));
        // Ten digits are laid out as (123) 456-7890, and the non-digits are dropped.
        Assert.Equal(("(123) 456-7890", 14), Type(new TMP_PhoneNumberValidator(), "123x4 5678-90"));
        // Formatting is added as the digits arrive, so four digits already give "(123) 4" with the
        // caret at 7.
        Assert.Equal(("(123) 4", 7), Type(new TMP_PhoneNumberValidator(), "1234"));
        string full = "(123) 456-7890";
        int pos = 14;
        // A full number rejects further input: the return is char 0 and the text is unchanged.
        Assert.Equal((char)0, new TMP_PhoneNumberValidator().Validate(ref full, ref pos, 'a'));
        Assert.Equal("(123) 456-7890", full);
    }

    [Fact]
    public void DropdownSampleShowsBothSelectionsOrTheError()
    {
        var sample = Make("Sample").AddComponent<DropdownSample>();
        var label = Make("Label").AddComponent<TextMeshProUGUI>();
        var plain = Make("Plain").AddComponent<TMP_Dropdown>();
        var withPlaceholder = Make("With Placeholder").AddComponent<TMP_Dropdown>();
        // These fields are private, so reflection sets them.
        foreach (var (field, value) in new (string, Object)[] { ("text", label), ("dropdownWithoutPlaceholder", plain), ("dropdownWithPlaceholder", withPlaceholder) })
            typeof(DropdownSample).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sample, value);
        (plain.value, withPlaceholder.value) = (2, -1);
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", label.text);
        withPlaceholder.value = 0;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 0", label.text);
    }
}

// Scene 0, the main menu, laid out as the Unity scene would be.
using UnityEngine;
using TMPro;

/// <summary>
/// Builds the main menu in code. New Game and Continue each call their set method before PlayGame,
/// Quit calls QuitGame, and each level button gets a LevelSelectScript holding its number. A TMP
/// dropdown sample is wired through its private fields, with the placeholder dropdown starting at
/// value -1, and Submit calls its OnButtonClick.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Transform canvas = Layout.Make("Canvas").transform;
        canvas.gameObject.AddComponent<RectTransform>();
        var menu = Layout.Make("Main Menu", canvas).AddComponent<MainMenu>();
        Layout.Button("New Game", canvas, () => { menu.setNewGame(); menu.PlayGame(); });
        Layout.Button("Continue", canvas, () => { menu.setContinueGame(); menu.PlayGame(); });
        Layout.Button("Quit", canvas, menu.QuitGame);
        // Numbers 1 and 2 match the build indices of the two level scenes.
        for (int number = 1; number <= 2; number++)
        {
            var button = Layout.Button("Level " + number, canvas);
            var select = button.gameObject.AddComponent<LevelSelectScript>();
            select.number = number;
            button.onClick.AddListener(select.OnClick);
        }

        var sample = Layout.Make("Dropdown Sample", canvas).AddComponent<DropdownSample>();
        var plain = Layout.Make("Dropdown", canvas).AddComponent<TMP_Dropdown>();
        var withPlaceholder = Layout.Make("Dropdown With Placeholder", canvas).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Layout.Set(sample, "text", Layout.Label("Dropdown Result", canvas));
        Layout.Set(sample, "dropdownWithoutPlaceholder", plain);
        Layout.Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        Layout.Button("Submit", canvas, sample.OnButtonClick);
    }
}

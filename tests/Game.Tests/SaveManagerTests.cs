/*
 * Checks that SaveManager keeps a GameData's progress as JSON in PlayerPrefs under "SaveData". A
 * first load with nothing stored flags the first run and writes the defaults at once. A later load
 * fills the existing SaveData object, and ResetSaveData makes the next manager see a first run
 * again.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveManagerTests : EngineTestBase
    {
        [Fact]
        public void FirstRunIsFlaggedAndWritesTheDefaults()
        {
            var gameData = ScriptableObject.CreateInstance<GameData>();
            var saveManager = new SaveManager();

            saveManager.LoadData(gameData);

            Assert.True(saveManager.IsNotLoadedEver);
            Assert.Equal(0, gameData.PlayerLinearLevelIndex);
            Assert.Equal("{\"playerLinearLevelIndex\":0,\"gamePoints\":0}", PlayerPrefs.GetString("SaveData"));
        }

        [Fact]
        public void SavedProgressLoadsInPlaceAndResetClearsIt()
        {
            var gameData = ScriptableObject.CreateInstance<GameData>();
            new SaveManager().LoadData(gameData);
            gameData.PlayerLinearLevelIndex = 4;
            gameData.GamePoints = 17;
            // A new manager is used for each step, so the values reach the later load only through
            // the stored string.
            new SaveManager().SaveData(gameData);

            var loaded = ScriptableObject.CreateInstance<GameData>();
            SaveData inPlace = loaded.SaveData;
            var saveManager = new SaveManager();
            saveManager.LoadData(loaded);

            Assert.False(saveManager.IsNotLoadedEver);
            // Assert.Same shows the load overwrites the SaveData object already held rather than
            // replacing it, so references taken before loading stay valid.
            Assert.Same(inPlace, loaded.SaveData);
            Assert.Equal(4, loaded.PlayerLinearLevelIndex);
            Assert.Equal(17, loaded.GamePoints);

            saveManager.ResetSaveData();
            var afterReset = new SaveManager();
            afterReset.LoadData(ScriptableObject.CreateInstance<GameData>());
            Assert.True(afterReset.IsNotLoadedEver);
        }
    }
}

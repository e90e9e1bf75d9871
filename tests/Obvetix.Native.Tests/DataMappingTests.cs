using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests;

// The gameboard keeps missions and tiles in the database and reads them back; a mission opened from a tile
// must come back with its kind, its next action and the wire fields the app reads (tutorial_map_kind).
public class DataMappingTests
{
    const string WireMission = """
        { "mission_id": "c23542c5-7614-55e8-9249-7e66ae997347", "brand_id": "336f27e0-c917-52de-926b-7f96447bd5a4",
          "mission_kind": 1, "stamp_utc": "2025-01-01T00:00:00Z", "weight": 7, "points": 5, "action_count": 3,
          "external_json": "{\"points_multiplier\":2}", "tutorial_map_kind": 3,
          "first_action": { "action_id": "9fe01bb6-de9a-550f-8a19-6e1401d2e4c2", "action_kind": 9, "step_priority": 2,
                            "open_ended": { "question": "Where do you live?" } } }
        """;

    [Fact]
    public void A_mission_keeps_its_actions_and_wire_fields_through_the_database()
    {
        MissionSlimEx fetched = JsonConvert.DeserializeObject<MissionSlim>(WireMission).ToUIModel();
        Assert.Equal(TutorialMapKind.State, fetched.tutorial_map_kind);
        Assert.Equal(10, fetched.TotalPoints);

        var stored = _AppMapping.ToAppModel(fetched, true);
        Assert.Equal((int)MissionKind.Multiple, stored.mission_kind);
        Assert.Equal(7, stored.weight);

        MissionSlimEx read = stored.ToUIModel();
        Assert.True(read.has_started);
        Assert.Equal(fetched.mission_id, read.mission_id);
        Assert.Equal(TutorialMapKind.State, read.tutorial_map_kind);
        Assert.Equal(ActionKind.Basic_Open_Ended_Type, read.first_action.action_kind);
        Assert.Equal(2, read.first_action.step_priority);
        Assert.Equal("Where do you live?", read.first_action.open_ended.question);
    }

    [Fact]
    public void A_tile_keeps_its_place_color_and_mission_through_the_database()
    {
        var missionID = Guid.NewGuid();
        var tile = new Tile { Position = 5, Column = 1, Row = 1, Color = Color.FromArgb("#DD3677"), IsVisible = true, CurrentDrop = 1, mission_id = missionID };

        Tile read = _AppMapping.ToAppModel(tile).ToUIModel();

        Assert.Equal((5, 1, 1, 1, missionID), (read.Position, read.Column, read.Row, read.CurrentDrop, read.mission_id));
        Assert.True(read.IsVisible && !read.Complete && !read.Blank);
        Assert.Equal(tile.Color.ToHex(), read.TileColor.ToHex());

        Assert.Null(_AppMapping.ToAppModel(new Tile { Position = 1, Color = Colors.Red }).ToUIModel().mission_id);
    }
}

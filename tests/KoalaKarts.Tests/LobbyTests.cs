// The online lobby and loadout with two players of one process, the TAKEN rule and the lobby's name check.
// Each test names its own room: the master server's host list is one for the whole process.
using UnityEngine;
using Xunit;

public class LobbyTests
{
	// Player 1 ("Hosty") creates the room on a stage; the start program stays on player 1.
	static Host Hosting (string room, string stage = "Skyscraper")
	{
		Host host = new Host();
		host.Do("seed 1", "click Start_Play", "click SP_Multi", "click Online_Host", "type PlayerName Hosty", "type ServerName " + room,
			"press " + stage, "press Create Server");
		return host;
	}

	// Player 2 opens the join panel, names itself "Guest" and picks the room.
	static void Picking (Host host, string room)
	{
		host.Do("peer 2", "click Start_Play", "click SP_Multi", "click Online_Join", "type PlayerName Guest", "frames 2", "press " + room);
	}

	static Host Lobby (string room, string stage = "Skyscraper")
	{
		Host host = Hosting(room, stage);
		Picking(host, room);
		host.Do("press Join Server", "frames 3", "peer 1", "frames 2");
		return host;
	}

	// Both players in the loadout screens, on player 1.
	static Host Loadout (string room, string stage = "Skyscraper")
	{
		Host host = Lobby(room, stage);
		host.Do("press Start Small Game", "frames 3");
		return host;
	}

	static void Choose (Host host, int peer, string koala, string kart, string item)
	{
		host.Do("peer " + peer, "click " + koala, "click Char_Next", "click " + kart, "click Kart_Next", "click " + item, "click Item_Next", "frames 2");
	}

	static DataController Data ()
	{
		return Play.Get<DataController>("DataController");
	}

	[Fact]
	public void HostServerAndStartSmallGame ()
	{
		Host host = Lobby("Hosting", "Graveyard");
		Assert.True(host.Shows("2 player(s) connected to server \"Hosting\"\n\nStage: Eucalyptus Bluff Resting Grounds\nCurrent Players:\nHosty\nGuest"));
		Assert.Equal("Host", Data().playerType);
		Assert.Equal(0, Data().onlinePlayerNumber);
		Assert.Null(GameObject.Find("Online_Host"));
		host.Do("press Start Small Game");
		Assert.Equal("OnlineMenuScreens", host.current.LevelName);
		Assert.Equal(Stages.Graveyard, Data().onlineLevel);
	}

	[Fact]
	public void JoinServer ()
	{
		Host host = Hosting("Joining");
		Picking(host, "Joining");
		Assert.True(host.Shows("Host: Hosty\nPlayers: 1\nStage: Marsupial Corporate Towers"));
		host.Do("press Join Server", "frames 3");
		Assert.True(host.Shows("WAITING FOR OTHER PLAYERS"));
		Assert.Equal("Client", Data().playerType);
		Assert.Equal(1, Data().onlinePlayerNumber);
		Assert.Equal(new[] {"Hosty", "Guest"}, Data().onlinePlayerHandles);
		host.Do("peer 1", "press Start Small Game", "peer 2");
		Assert.Equal("OnlineMenuScreens", host.current.LevelName);
	}

	[Fact]
	public void LeaveLobby ()
	{
		Host host = Lobby("Leaving");
		host.Do("peer 2", "click Online_Back", "frames 2");
		Assert.Equal("StartCamera", MenuTests.Cams(host));
		host.Do("peer 1", "frames 2");
		Assert.True(host.Shows("1 player(s) connected to server \"Leaving\""));
		Assert.True(host.Shows("WAITING FOR CLIENTS"));
		Assert.False(host.Shows("Guest"));
	}

	// The chosen weapon's light alone is lit. The host's choices reach the guest before the guest chose: its own places
	// stay in the lists, unchosen.
	[Fact]
	public void OnlineLoadoutReachesBothPlayers ()
	{
		Host host = Loadout("Loadout");
		Choose(host, 1, "Kathy", "Buggy", "Item_BoomBang");
		Assert.True(Play.Get<Light>("BoomLight").intensity == 0.3f && Play.Get<Light>("KathyLight").intensity == 0f);
		host.Do("peer 2");
		Assert.Equal(new[] {Character.Kathy, Character.NULL}, Data().onlinePlayerDudes);
		Assert.Equal(new[] {KartStyle.Buggy, KartStyle.NULL}, Data().onlineKartBuilds);
		Assert.Equal(new[] {Item.Rocket, Item.NULL}, Data().onlineTieredItems);
		Choose(host, 2, "Greg", "LowTank", "Item_Hammer");
		Assert.Equal("ItemCamera", MenuTests.Cams(host));
		foreach (int peer in new[] {2, 1}) {
			host.Do("peer " + peer);
			Assert.Equal(new[] {Character.Kathy, Character.Greg}, Data().onlinePlayerDudes);
			Assert.Equal(new[] {KartStyle.Buggy, KartStyle.LowTank}, Data().onlineKartBuilds);
			Assert.Equal(new[] {Item.Rocket, Item.Hammer}, Data().onlineTieredItems);
		}
	}

	[Fact]
	public void HostStartsOnlineRaceWhenAllChose ()
	{
		Host host = Loadout("Starting", "Cave");
		Choose(host, 1, "Kathy", "Buggy", "Item_BoomBang");
		Assert.True(host.Shows("WAITING FOR CLIENTS"));
		Assert.False(host.Shows("Start Game"));
		Choose(host, 2, "Greg", "LowTank", "Item_Hammer");
		Assert.True(host.Shows("WAITING FOR OTHER PLAYERS"));
		host.Do("peer 1", "press Start Game");
		Assert.Equal("ONLINECaveLevel", host.current.LevelName);
		Assert.Equal("ONLINECaveLevel", host.peers[1].LevelName);
	}

	[Fact]
	public void DisconnectDialogAndLostClients ()
	{
		Host host = Loadout("Quitting");
		host.Do("press Disconnect");
		Assert.True(host.Shows("As the host, by disconnecting, you will force all other players to disconnect."));
		host.Do("press Nope", "peer 2", "press Disconnect");
		Assert.True(host.Shows("\n\nAre you sure you'd like to disconnect?"));
		Assert.False(host.Shows("As the host"));
		host.Do("press Yep", "frames 2");
		Assert.Equal("MenuScreens", host.current.LevelName);
		host.Do("peer 1", "frames 2");
		Assert.True(host.Shows("Sorry, all clients seem to have disconnected from the server. Your session will be closed."));
		host.Do("press Return to Main Menu");
		Assert.Equal("MenuScreens", host.current.LevelName);
	}

	// The online loadout: a character another player already took cannot be taken again.
	[Fact]
	public void Loadout_TakenCharacterIsRefused ()
	{
		Host host = Loadout("Taken");
		host.Do("click Kathy", "click Char_Next", "frames 2", "peer 2", "click Kathy", "click Char_Next");
		Assert.True(host.Shows("That character is TAKEN"));
		Assert.Equal("CharCamera", MenuTests.Cams(host));
		host.Do("peer 1", "frames 2");
		Assert.Equal(new[] {Character.Kathy, Character.NULL}, Data().onlinePlayerDudes);
	}

	// The lobby's name check: with the default name, or an empty one (the field focused, nothing typed), no room can be picked.
	[Theory]
	[InlineData(null)]
	[InlineData("")]
	public void Lobby_NoNameCannotJoin (string typed)
	{
		Host host = Hosting("Names");
		host.Do("peer 2", "click Start_Play", "click SP_Multi", "click Online_Join");
		if (typed != null) host.Do("type PlayerName " + typed);
		host.Do("frames 2");
		Assert.False(host.Shows("Names"));
		host.Do("type PlayerName Guest", "frames 2");
		Assert.True(host.Shows("Names"));
	}
}

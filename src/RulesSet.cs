/*
 * Shows the rules for one of ten party-game rule sets chosen by index, and opens an audio or video
 * link for the set currently shown. SetRules is the only method that changes state. It writes the
 * header and body Text components and stores the two links in private fields. It also resets the
 * body text's vertical position and recolors the watch button's label. ListenAudioClick and
 * WatchVideoClick only read those fields, so they do nothing until SetRules has stored a non-empty
 * link. The rule bodies are string constants kept at the end of the class.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its public methods take either no arguments or a single int, so they can be bound directly to UI
/// event callbacks such as Button clicks.
/// </summary>
public class RulesSet : MonoBehaviour {

    /// <summary>
    /// Receives the rule set's display name, e.g. "Tossers" after SetRules(4); it must be assigned,
    /// because SetRules writes to it without a null check.
    /// </summary>
    public Text HeaderText;
    /// <summary>
    /// Receives one of the rule constants below; SetRules also overwrites its local y position with
    /// 0 on every call, keeping x and z.
    /// </summary>
    public Text RulesText;
    /// <summary>
    /// SetRules only changes the color of this button's child label; the button itself stays
    /// clickable, so an empty video link is handled by the check in WatchVideoClick.
    /// </summary>
    public Button watchButton;
    /// <summary>
    /// SetRules never recolors this button, and every case gives a non-empty AudioUrl.
    /// </summary>
    public Button listenButton;

    /// <summary>
    /// Starts empty, so ListenAudioClick does nothing before the first SetRules call.
    /// </summary>
    string AudioUrl = "";
    /// <summary>
    /// Starts empty like AudioUrl; case 4 also stores an empty string, which makes the watch click
    /// do nothing and turns its label grey.
    /// </summary>
    string WatchUrl = "";

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Opens the stored audio link with Application.OpenURL, which passes it to the platform to
    /// handle.
    /// </summary>
    public void ListenAudioClick()
    {
        // The IsNullOrEmpty guard keeps OpenURL from being called before a rule set has been
        // chosen.
        if(!string.IsNullOrEmpty(AudioUrl))
        {
           Application.OpenURL(AudioUrl);
        }
    }

    /// <summary>
    /// Follows the same flow as ListenAudioClick but uses WatchUrl; after SetRules(4) it returns
    /// without opening anything.
    /// </summary>
    public void WatchVideoClick()
    {
        if(!string.IsNullOrEmpty(WatchUrl))
        {
           Application.OpenURL(WatchUrl);
        }
    }

    /// <summary>
    /// Maps an index to a rule set: 0 Cement Shoes, 1 Dodgeball, 2 Gangsters &amp; Rats, 3 Holiday
    /// Edition, 4 Tossers, 5 Double Vision, 6 Group Says, 7 Genius Or Drunk, 8 Warfare, 9 Sexy
    /// Edition. This order differs from the declaration order of the constants below, so any
    /// caller's list of choices has to follow these case numbers.
    /// </summary>
    public void SetRules(int index){
        // There is no default branch. An index outside 0 to 9 leaves the header, body and both
        // links as the previous call set them, or empty at start. The position reset and label
        // recoloring after the switch still run, based on the old WatchUrl.
        switch (index){
        // Each case assigns all four values, so switching from one set to another never leaves a
        // link from the previous set behind.
        case 0:
            HeaderText.text = "Cement Shoes";
            RulesText.text = CementShoes;
            // The links are only stored here; they are opened later by the click handlers.
            AudioUrl = "https://audio.example/sets/double-play-cement-shoes";
            WatchUrl = "https://video.example/cement-shoes";
            break;
        case 1:
            HeaderText.text = "Dodgeball";
            RulesText.text = Dodgeball;
            AudioUrl = "https://audio.example/sets/double-play-dodgeball";
            WatchUrl = "https://video.example/dodgeball";
            break;
        case 2:
            HeaderText.text = "Gangsters & Rats";
            RulesText.text = GangstersRats;
            AudioUrl = "https://audio.example/sets/double-play-gangsters-rats";
            WatchUrl = "https://video.example/gangsters-rats";
            break;
        case 3:
            HeaderText.text = "Holiday Edition";
            RulesText.text = HolidayEdition;
            AudioUrl = "https://audio.example/sets/holiday-edition";
            WatchUrl = "https://video.example/holiday-edition";
            break;
        case 4:
            HeaderText.text = "Tossers";
            RulesText.text = Tossers;
            AudioUrl = "https://audio.example/sets/tossers";
            // This is the only case with an empty video link, which sends the label coloring below
            // into its grey branch.
            WatchUrl = "";
            break;
        case 5:
            HeaderText.text = "Double Vision";
            RulesText.text = DoubleVision;
            AudioUrl = "https://audio.example/sets/double-vision";
            WatchUrl = "https://video.example/double-vision";
            break;
        case 6:
            HeaderText.text = "Group Says";
            RulesText.text = GroupSays;
            AudioUrl = "https://audio.example/sets/double-play-group-says";
            WatchUrl = "https://video.example/group-says";
            break;
        case 7:
            HeaderText.text = "Genius Or Drunk";
            RulesText.text = GeniusOrDrunk;
            AudioUrl = "https://audio.example/sets/double-play-genius-or-drunk";
            WatchUrl = "https://video.example/genius-or-drunk";
            break;
        case 8:
            HeaderText.text = "Warfare";
            RulesText.text = Warfare;
            AudioUrl = "https://audio.example/sets/double-play-warfare";
            WatchUrl = "https://video.example/warfare";
            break;
        case 9:
            HeaderText.text = "Sexy Edition";
            RulesText.text = SexyEdition;
            AudioUrl = "https://audio.example/sets/sexy-edition";
            WatchUrl = "https://video.example/sexy-edition";
            break;
        }

        // Puts the body text back at local y = 0 while keeping x and z, so each newly chosen set
        // starts at the same position wherever the previous text had been moved.
        // Transform.localPosition returns a Vector3 struct by value, so y cannot be set in place;
        // the whole vector has to be rebuilt and assigned.
        RulesText.transform.localPosition = new Vector3(RulesText.transform.localPosition.x, 0, RulesText.transform.localPosition.z);

        // Transform.Find with a plain name searches direct children only. The watch button
        // therefore needs a child named exactly "Text" that carries a Text component. Otherwise
        // this line or the color assignments below throw a NullReferenceException, and the color
        // is not updated.
        Text watchText = watchButton.transform.Find("Text").GetComponent<Text>();
        // WatchUrl is only ever assigned string literals here, so it is never null, and this test
        // agrees with the IsNullOrEmpty check in WatchVideoClick. After SetRules(4) the else
        // branch runs; after SetRules(8) this branch runs.
        if(WatchUrl != string.Empty)
        {
            // Color takes red, green and blue as floats from 0 to 1, with alpha defaulting to 1;
            // this non-grey color marks the video link as available.
            watchText.color = new Color(0.01f, 0.45f, 0.68f);
        }
        else
        {
            // Equal red, green and blue channels give a grey label, matching the case where a
            // click does nothing.
            watchText.color = new Color(0.6f, 0.6f, 0.6f);    
        }
    }

    /// <summary>
    /// Shown for index 0. In a verbatim (@) string, line breaks are kept exactly as written and
    /// appear in RulesText. The text uses curly quotes, so no escaping is needed; a straight double
    /// quote here would have to be doubled or it would end the string. Each constant ends with a
    /// run of empty lines, which are displayed as part of the text too.
    /// </summary>
    const string CementShoes = @"SETUP:
Select deck(s) and find 3 or more players. Each round, the next player is the Judge. The first eliminated player becomes the Judge for the rest of the game. Answering player(s) must raise 1 finger per answer given in view of the Judge.

“Cement Shoe”- Trivia card or penalty token

GOAL:
Avoid collecting 2 cement shoes to win.

HOW TO PLAY:
Normal Rounds - Starting Players draws a card, reads it aloud, then starts the timer. The next player is the Starting Players for the next round.

If the player gives 3 unique answers before time is up, they pass the card to the next player, restart timer, and the next player has to give 3 new and unique answers before time is up. 

If a player doesn’t give 3 answers, they collect 1 cement shoe. When a player collects 2 cement shoes, they are eliminated from play.

Grudge Match Rounds - If a player gives 3 new and unique answers for the same card 3 different times, they discard it and say “I declare a Grudge Match.” 

The Judge draws a new card, reads it aloud, and restarts the timer. All players must answer simultaneously. The first player to give 3 new and unique answers gets to pick which other player collects the cement shoe. If no player gives 3 answers, the Grudge Match restarts.




";

    /// <summary>
    /// Shown for index 1; it follows the same SETUP, GOAL and HOW TO PLAY layout, with sections
    /// separated by blank lines.
    /// </summary>
    const string Dodgeball = @"SETUP:
Select deck(s) and find 3 or more players. The next player is the Judge for the first round. The first eliminated player becomes the Judge for the rest of the game. Answering players must raise 1 finger per answer given in view of the Judge.

”Hit” - When 1 or more players are eliminated from play

GOAL:
Answer faster than other players to avoid getting hit. The last remaining player wins. 

HOW TO PLAY:
Starting First round - Judge decides whether 1, 2, or 3 answers are required (we recommend 1 for large groups). Judge draws a card, reads it aloud, then starts the timer. Judge and all other players must simultaneously give the required number of new and unique answers before time is up. 

All Rounds - If 1 or more players fail to give the required number of answers, they get hit. 

If all players fail to give the required number of answers, no one gets hit. 

If all players give the required number of answers, the last player to answer gets hit.




";

    /// <summary>
    /// Shown for index 5 and the longest constant here. It describes a dice board game, so its HOW
    /// TO PLAY section is split further by plain lines ending in a colon that act as sub-headings.
    /// </summary>
    const string DoubleVision = @"SETUP:
   
All players start by drawing a random Character (which will remain visible to everyone), one 
Resolution (which may be hidden), and a Mover and matching Bubble. Starting player puts their Mover on the New Year’s Eve Party, and each player after puts their Mover on the next party until all Movers are placed on parties. All players put their Bubble at zero points on the Winner’s Cup. 

Players that join the game after it starts may put their Mover on any party and will put their Bubble on the Winner’s Cup even with the player(s) that have the least points. 
 
GOAL:
 
The first player to score at least 12 points (short game) or 21 points (long game) wins.

In the case of a tie, players in the lead keep playing until one player scores more points.  
 
HOW TO PLAY:
  
Moving and Double Vision Rules:
Players take turns rolling both dice and moving clockwise around the board. If a player rolls 
doubles, instead of moving they follow the Double Vision rule that matches the sum of the dice. 

If a player lands on “Roll Dice for Double Vision”, they roll both dice and instead of moving they follow the Double Vision rule that matches the sum of the dice.

Bars and Restaurants:
When a player lands on an unoccupied Bar, they can move up one point on the Winner’s Cup or roll 1 die. If they roll, instead of moving they follow the Double Vision rule that matches the die roll.

When a player lands on an unoccupied Restaurant, they move down one point on the Winner’s Cup.

When a player lands on an occupied Restaurant or Bar, they first move down one point (Restaurant) or up one point (Bar) on the Winner’s Cup, and then all players on that square talk to each other. The Judge makes up a scenario for why the players are talking and awards up to one point per player after they talk to each other as their character for 30 seconds. After talking, players that talked can keep their character or draw a new one at random. 

Drunken Challenges (aka Double Play Challenges):
If a player lands on a Drunken Challenge, the Judge draws a card, reads it aloud, and starts the timer. If the required number of answers is not provided on the card, the sum of the dice roll is the required number. If the player completes the challenge before time is up they win one point. 

If more than one player occupy the square then they will race to be the first player to give the 
required number of answers before time is up. The winner wins one point.

Party Tricks:
If a player lands on a Party, the Judge draws a Party Trick, reads it aloud, and starts the timer. 
If the player completes the trick before time is up they win one point. 

If more than one player occupy the square, the Judge chooses all of the players, one at a time, to attempt the current trick or a new trick, and each player gets a refreshed timer for their attempt. Each player that completes their trick before time is up wins one point.

New Year’s Resolutions:
Players can play a Resolution face up on the game board whenever the card says it can be played. If the player fulfills the resolution they win the reward listed on the card and it is discarded. Players collect one additional Resolution each time they land on or pass the New Year’s Eve Party.

Judges and Talking:
If two or more players disagree with a Judge’s decision, it is overturned.

The next player that is not talking, or the player with the least points if all players are talking, 
is the Judge for talks. The Judge for talks makes up a scenario for why the players are talking, starts the timer, and awards up to one point per talking player after the time is up.

After talking, players that talked can keep their character or draw a new one at random. 

The player that draws a challenge or trick card for another player is the Judge for that challenge 
or trick. The Judge decides whether or not each player is successful and wins one point.

The next player after the player that plays a Resolution card Judges whether it is fulfilled. 
If it is not fulfilled, the Judge decides whether it is returned to the player or discarded.




";

    /// <summary>
    /// Shown for index 2; the counts it states, such as starting with 1 body armor and holding at
    /// most 2, are rule text only and are not tracked by this class.
    /// </summary>
    const string GangstersRats = @"SETUP:
Select deck(s) and find 3 or more players. The next player is the Judge for the rat, and the rat is the judge for the gangsters. The first eliminated player becomes the Judge for the rest of the game. Answering player(s) must raise 1 finger per answer given in view of the Judge.

“Body Armor” - Trivia card or protective token
“Gangsters” - Players that answer after the rat 
“Rat” - First player to answer each round

GOAL:
Give enough answers to avoid getting shot. The last remaining player wins.

HOW TO PLAY:
Starting - All players start with 1 body armor. Players can collect up to 2 body armor at one time. Each time a player gets shot, they lose 1 body armor. If a player gets shot without body armor, they are eliminated from play. The next player is the rat for the next round.

All Rounds - Judge draws a card, reads it aloud, then starts the timer. The rat must give as many unique answers as they can before time is up. The timer is restarted and the gangsters must simultaneously give as many new and unique answers as they can before time is up. 

If the gangsters give more answers in total than the rat, the rat gets shot; otherwise the rat wins and can collect 1 body armor or shoot 1 gangster.




";

    /// <summary>
    /// Shown for index 7; its term definitions are plain text lines in the same SETUP block.
    /// </summary>
    const string GeniusOrDrunk = @"SETUP:
Select deck(s) and find 3 or more players. Each round, the next player that is not answering is the Judge. Answering player(s) must raise 1 finger per answer given in view of the Judge.

“Sobriety” - Trivia card or token
“Genius” - Player with sobriety
“Drunk - ”Player without sobriety

GOAL: Answer quickly to eliminate other players. The last genius wins.

HOW TO PLAY: 
Starting - All players start with 1 sobriety. Players can only have 1 sobriety at any given time.

All Rounds - Starting Players picks a genius to challenge. Judge draws a card, reads it aloud, then starts the timer. Both Starting Players and genius must race to give 3 unique answers before time is up. The first player to give 3 answers wins the round and either remains a genius or becomes a genius.

If a genius loses the round they lose their sobriety and become drunk.

If a drunk player loses the round they are eliminated from play.

If both players fail to give 3 answers before time is up, neither gains or loses sobriety.

The next player is the Starting Players for the next round.




";

    /// <summary>
    /// Shown for index 8; like the other constants, it is only displayed and never parsed.
    /// </summary>
    const string Warfare = @"SETUP: 
Select a deck, find 3 or more players, and download the Double Play app. Each round, the next player that is not answering is the Judge. Answering players must raise 1 finger per answer given in view of the Judge.
 
“Base” - Trivia card or protective token

GOAL: 
Answer quickly to protect and capture bases. The last player with a base wins. 

HOW TO PLAY: 
Starting - All players begin with 1 base. Players can only have 1 base at any given time.

All Rounds - Starting player picks another player with a base to attack. Judge draws a card, reads it aloud, then starts the timer. Answering players must simultaneously give as many as 5 new and unique answers before time is up. 

The player that either gives 5 answers first or gives the most answers wins the round and the Judge’s card is discarded. 

If the losing player has a base, it is either captured by the winning player or discarded. 

If both players fail to give 5 answers and both players give the same number of answers, neither gains or loses a base.

The next player is the starting player for the next round.




";

    /// <summary>
    /// Shown for index 6.
    /// </summary>
    const string GroupSays = @"SETUP: 
Select a deck, find 3 or more players, and download the Double Play app. Each round, the next player that is not answering is the Judge. The first eliminated player become the Judge for the rest of the game. Answering player(s) must raise 1 finger per answer given in view of the Judge.
 
“Opinion”- Trivia card or reward token

GOAL: 
Outlast other players; the last remaining player wins.

HOW TO PLAY: 
Normal Rounds – Judge draws a card, reads it aloud, then starts the timer. The starting player must give as many answers as they can before time is up. The timer is restarted, and the group of other players must simultaneously give as many new and unique answers as they can before time is up. 

If the group gives more new answers than the starting player, the card is discarded, otherwise the starting player collects an opinion. 

If only 1 player doesn’t have an opinion, a Party Round begins. 

If more than 1 player doesn’t have an opinion, any player with an opinion can declare a Party Round by saying “Let’s Party”.

Party Rounds – The Judge draws a card, reads it aloud, then starts the timer. The group of players with opinions must simultaneously give as many new and unique answers as they can before time is up. The timer is restarted and the group of players without opinions must simultaneously give as many new and unique answers as they can before time is up. 

The group that gives fewer answers is eliminated from play. 

If both groups give the same number of answers, the Party Round restarts. After the Party Rounds, all opinions are discarded. 

If only two players remain after the Party Rounds, the first player with an opinion wins.




";

    /// <summary>
    /// Shown for index 3; unlike the card-based sets, its GOAL is winning three rounds rather than
    /// elimination.
    /// </summary>
    const string HolidayEdition = @"SETUP:

If you are reading this, you are in charge of getting this game started. First, pass all players a necklace and random name tag. Second, make sure everyone wears them such that their character is visible to everyone. Read the rest of the rules out loud.
 
GOAL:
 
The first player to win three rounds wins the game.
  
HOW TO PLAY:
 
The way players win a round is by talking as their character, following their character rule, and being more funny and entertaining than the player they are talking to. Each round there is a Judge and that Judge determines which talking player wins the round.

Starting Round - The last player to receive a gift is the first starting player and they choose the Judge and another player to talk to. The Judge will make up a scenario for why the two players are talking and they will have 30 seconds to talk to each other.

Remaining Rounds - The next player becomes the next starting player and they choose the Judge and another player to talk to. The Judge will make up a new scenario for why the two players are talking and they will have 30 seconds to talk to each other.

Note: At the end of each round, the new Judge can make any players keep their current name tag, trade name tags with another player, or draw a new one at random.




";

    /// <summary>
    /// Shown for index 9; its sections reuse the same heading words but without the colon after
    /// GOAL and HOW TO PLAY.
    /// </summary>
    const string SexyEdition = @"SETUP:

If you are reading this, you are in charge of getting this game started. First, pass all players a necklace and random name tag. Second, make sure everyone wears them such that their character is visible to everyone. Read the rest of the rules out loud.
 
GOAL
 
The winner is the last remaining player with their character visible to everyone.
  
HOW TO PLAY
 
Starting Round - For this round only, players do not have to follow their character rule. The most recent player to give or receive a kiss names a famous person and talks for 30 seconds, as the character they are wearing, about where and how they would seduce this famous person. The next player will do the same until all players have talked.

Afterwards all players will vote for who is most likely to fail to seduce their person and that player will be eliminated, flip their name tag over, and become the first Judge.

Remaining Rounds - The Judge will pick two players and make up a scenario for why the two characters are talking. Both players will talk to each other as their character, follow their character rules, and try to be more sexy and entertaining than their opponent. 

After the players talk for 30 seconds the Judge will eliminate one of the players and the eliminated player will flip their name tag over and become the Judge for the next round.

After each round, the new Judge can make any remaining players keep their current name tag, trade name tags with another player, or draw one new random name tag.




";

    /// <summary>
    /// Shown for index 4; this is the one set whose case stores an empty WatchUrl, so its watch
    /// label turns grey.
    /// </summary>
    const string Tossers = @"SETUP: 
   
Find 2 or more players, divide beads evenly, and read the rest of the rules out loud.
 
GOAL:
 
The first player to score at least 12 points (short game) or 21 points (long game) wins.

In the case of a tie, players in the lead keep playing until one player scores more points.
 
HOW TO PLAY:

Each Round - Starting player places the chosen container anywhere, marks a spot to toss from, and makes up one tossing rule (how players toss the beads). Players can not touch the container, even if it gets moved or knocked over, until all beads have been tossed. 

Players take turns tossing 1 set of beads at a time. This is repeated by the next player until all players toss all the beads. Afterwards points are awarded as follows:

0 POINTS - players that didn’t toss from the marked spot, disobeyed the tossing rule, or touched the container before all beads were tossed
 
1  POINT  - each set of beads touching the container or touching any beads that are touching the container
 
2 POINTS - each set of beads partially inside the container
 
3 POINTS - each set of beads completely inside the container (If no one scored, all players except the starting player get 3 points)
 
4 POINTS - each set of beads encircling the container (forms loop with ends touching)

The next player is the starting player for the next round.




";
}

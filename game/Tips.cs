/*
 * Holds hard-coded tip and fact text and hands out one randomly chosen entry at a time. Start
 * flattens every table into allTips, adding a TIP: or KOALA FACT: prefix, and LazyTipSetter draws
 * from that list. TipSetter instead draws a category and an index straight from the first five
 * tables, without prefixes and never from koalaFacts. Both write the chosen text to peoplesHero
 * and avoid repeating their own previous pick, and GetTip returns whatever was chosen last.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tips : MonoBehaviour {
	
	/// <summary>
	/// Five entries, like graveTips and caveTips; category 0 in TipSetter reads this array
	/// directly.
	/// </summary>
	private string[] skyTips = new string[] {
		"If you jump off the ramp on the Skyscraper, don't worry about steering - you should be automatically guided to the other side.",
		"On the Skyscraper, leaves frequently spawn on the Northwest and Southeast outer buildings. Look there if you need more leaves!",
		"You can find the bank in the Skyscraper level directly in the center of the terrain on the lower level.",
		"Be smart about using the Acid Rain on the Skyscraper! Since the level is full of narrow pathways, it's easy to accidentally drive through your own rain shower.",
		"Play it safe on the Skyscraper - it's pretty easy to fall off the side, and the ground is quite a ways down! You'll lose a life and a few seconds if you fall off the edge.",
	};
		
	/// <summary>
	/// Category 1 in TipSetter, although Start appends it after caveTips in allTips.
	/// </summary>
	private string[] graveTips = new string[] {
		"There are plenty of leaves to be found in the Graveyard - look in the church or among the tombstones if you can't find any.",
		"Don't tell anyone, but there's a secret spot behind the church in the Graveyard! Head back there if you need to catch a break from all the fighting.",
		"It's dangerous crossing the bridge in the Graveyard, but it's worth the trouble - there's a shortcut and a leaf waiting for you if you can bridge the gap!",
		"Try not to miss the forest for the trees in the Graveyard... you can drive through the forests, but not the thicker clusters of trees!",
		"Even though you can't drive into the Graveyard's forests, you can use their thick canopies to hide... you won't be spotted on the mini-map as long as you're under the canopy!",
	};
		
	/// <summary>
	/// Category 2 in TipSetter.
	/// </summary>
	private string[] caveTips = new string[] {
		"There are two leaf banks to be found in the Cave. One's in the center between the two ramps, while the other can be found on the northern rock outcropping.", 
		"Due to rocky interference, players in the Cave's tunnels can't be seen on the mini-map. If you can't find your enemies, be sure to check there!",
		"Unlike the other two levels, there are no pits in the Cave. Feel free to drive around to your liking!",
		"The Cave's crystals aren't just there for show - many of them can be used to hide! Just remember that some weapons - like the Flamethrower - can still hit you from back there.",
		"If you'd like, you can drive up the tunnel walls in the Cave! It's a handy way of dodging enemy fire, but try not to get caught in the crystals.",
	};
		
	
	/// <summary>
	/// Category 3 in TipSetter. The blank lines only group the text by item; the array is flat, so
	/// every string counts equally in a draw, and an item with more entries comes up more often.
	/// </summary>
	private string[] itemTips = new string[] {
		"Be smart with your upgradeable item choice! Defensive weapons like the Item Pulse and the Leaf Screen have extremely useful effects, but you'll need to use item pickups to defeat your rivals.",
		"Every weapon has three separate power tiers, boosting certain parameters as upgraded effects. Pickup items are equivalent to 'Tier 1', while preselected items may be upgraded over the course of the game.",
		"No matter what your main weapon is, upgrading it will reduce its cooldown time. Keep that in mind if you find you're waiting too long between uses.", 
		"You can't pick up a new item if you're already holding one - you'll need to use the item first to free space for it.",
		"If you want, you may use both your main item and your pick-up item at the same time. Surprise your opponents with a double-pronged attack!",
		
		"Acid Rain can be a very tricky weapon to use, as it creates a dangerous area of effect directly in front of the player. Be sure you don't charge into your own rain shower!",
		"Acid Rain deals damage over time, meaning it can damage players repeatedly if they stay in the downpour. Catching a vulnerable opponent in the rain can have deadly effects...", 
		"When the Acid Rain is used, a targetting reticule will briefly appear where the rain will start falling. If you see this reticule, get out of there as soon as possible.",
		"On upgrade, the Acid Rain cloud grows larger and produces a longer shower, making it a far more lethal trap than before.",
		"Acid Rain is extremely dangerous - it's the only weapon that can hurt the user as well as the only weapon that can break through shields. It can also rain through ceilings.",
		"In real life, 'Acid Rain' refers to a special type of rain caused by pollution that's more corrosive than regular rain water. It's not really lethal acid, but it does have serious negative long-term effects on the environment.", 
		
		"There isn't much to the Boom Bang item - just a regular ol' rocket that fires in a straight line. But, every game needs a basic weapon, right?",
		"Any enemies that get caught in the Boom Bang's explosion will be damaged, even if they weren't in the direct line of fire. This means that even if you don't hit your enemy directly, you can still damage them.",
		"Upgrades to the Boom Bang improve both the distance it can fly and the size of its explosion. You might find that upgrading the rocket makes it an easier weapon to use.",
		
		"Caltrops blocking your way? Just hover over 'em - they can't puncture your tires if they can't reach 'em!",
		"As they upgrade, Caltrops will grow larger and stay on the field longer. Useful if you're looking to play defensively or sneakily.",
		"Try to place your Caltrops where your opponents can't see them or can't avoid them - in the dark, around corners, on ramps...", 
		"Caltrops take a second to activate, so don't be surprised if they don't damage your foes immediately. Be smart about how you use them!",
		
		"Don't worry about facing your opponents when using the Chain Lightning - it'll automatically target and hit nearby enemies no matter which way the karts are facing!",
		"'Chain Lightning' gets its name from an ability the weapon gains on upgrade: it can bounce between nearby enemies! Tier 2 grants a single bounce while Tier 3 grants three.",
		"On upgrade, the Chain Lightning bolts can stretch over greater distances. This is effective both for the initial strike and any extra strikes on nearby enemies.",
		
		"The Flamethrower damages any opponent who gets caught in the flames. However, the enemy will only be hurt once, no matter how long they are in the flame jet.",
		"Want to get the most out of your Flamethrower? Try repeatedly crashing into the enemy. They'll take damage for each time they enter the burst of flame.",
		"Upgrading the Flamethrower will increase the size of its jet as well as how long it'll remain active, making it easier to catch multiple enemies off-guard.",
		
		"The area of effect for the Freezeblast is around where the player deployed it, but it doesn't follow the player around. Think of it as an icy trap, not a shield.",
		"Even though the Freezeblast slows the player down significantly, it's a purely defensive weapon... until it hits Tier 3, when it can damage rivals.",
		"The Freezeblast doesn't stop your rivals completely, but it slows them down quite a bit. Act quickly to make the most of the situation!",
		
		"Once deployed, the Gravity Mine will detonate when any kart drives over it, forcing it into Racer Mode. It will also bring the vehicle to a complete stop.",
		"The Gravity Mine affects the kart's machinery, but only temporarily. You can switch back into Hover Mode shortly after detonating a Gravity Mine.",
		"The Gravity Mine's detonation will damage karts, though a shield will block the explosion's dangerous effects. However, a shield won't prevent the kart from reverting to Racer Mode.",
		"Upgrading the Gravity Mine will increase its blast radius as well as the length of time before the player may revert back to Hover Mode.",
		"Gravity Mines are definitely at their most practical fully-upgraded: a Tier 3 Gravity Mine will stay active for dramatically longer than most other items in the game.",
		
		"The Hammer activates directly in front of the player and swings sideways, hitting any players in a 180 degree arc within its radius of effect.",
		"Upgrading the Hammer will increase its size rather dramatically. This makes it easier to hit multiple enemies as well as farther-away foes.",
		"There isn't much to how the Hammer works, but don't let that get you down - it's a very, very useful weapon that makes for a great main weapon for inexperienced players.",
		
		
		"Your Illusory item is effective against the A.I. enemies, but only from a distance - they'll have no problem spotting you if you're right next to them.",
		"The Illusory item may turn its user invisible, but they're not a ghost. Invisible players will still collide into obstacles normally.",
		"The Illusory item doesn't turn the user completely invisible - you can still see their outline. Fortunately, upgraded Illusory items produce better, harder-to-see outlines.",
		"Not only does the Illusory item turn the user invisible, it also removes them from the mini-map. Use it to make a quick get-away or avoid enemy detection.",
		"As practical as the Illusory item is, it's also a completely defensive weapon. You'll need to rely on weapon pick-ups to defeat your rivals if you start with the Illusory.",
		
		"The Item Pulse knocks away ALL enemy items, regardless of how close the enemy is. Nobody is safe from its item-repelling wrath!",
		"On upgrade, the Item Pulse forces all other players' main weapons to go on recharge. It's a great stalling tactic if you don't want your opponent to use their weapon!",
		"Don't be mistaken - while the Item Pulse is cool and has a swell effect, it's also a purely defensive item. That explosion hurts items, not karts!",
		"The only difference between the Item Pulse's Tier 2 and Tier 3 is its cooldown length. In some cases, it might be smarter to only partially upgrade the Item Pulse.",
		"The Item Pulse has the longest cooldown timer of any weapon. Even a Tier 3 Item Pulse will take longer than most other Tier 1 weapons. Just be patient with this one.",
		
		"Your Leaf Screens will work offline as well as online - the A.I. will be muddled by the leaves, too, though they can see better up close.",
		"Upgrading the Leaf Screen will increase the amount of leaves generated to block enemy screens. Using a Tier 3 Leaf Screen will completely blind your opponents!",
		
		"Not satisfied with the Rang-a-Rang's distance? Don't worry - upgrading it dramatically increases how far it can fly.",
		"The Rang-a-Rang is equipped with a weak heat-seaking guidance system. If you aim at an enemy, it'll chase after them to hit them.",
		"The Rang-a-Rang will try to make its way back to the user if it doesn't hit any enemies. It won't hurt the user, but it can hit any enemies who drive into its flight path.",
		"If you're using a Tier 3 Rang-a-Rang and you hit someone, try firing it again - you just got a complementary boomerang! Of course, you can only get one extra shot this way.",
		
		"Despite being a defensive weapon, the Shield can actually hurt enemies - try ramming into a rival while your Shield is active.",
		"Due to the unique Eucalyptus flower design of the Shield, it can protect from all attacks EXCEPT those from above. Watch out for Acid Rain!",
		"The Shield can only block a limited number of hits! Tier 1 Shields will block one attack, a Tier 2 shield protect from two, and you'll be safe from three strikes in a Tier 3 shield.",
		"The Shield's power generators are not very strong, so its user will only be protected for a few seconds. Upgrading the Shield will improve this and greatly extend its lifespan.",
	
		
	};
		
	/// <summary>
	/// Category 4 in TipSetter, the highest value that Random.Range(0,5) can yield.
	/// </summary>
	private string[] generalTips = new string[] {

		"Generally speaking, karts move faster in Racer Mode but are much more maneuverable in Hover Mode. Make sure you switch between the two to suit the situation!",
		"If you find that you've gotten stuck while in Racer Mode, try switching into Hover Mode, or vice versa. The different kart mechanics are useful for clearing different types of obstacles.",
		"As part of the transition sequence between Racer and Hover Modes, your kart might 'hop' forward a bit. To avoid any unintended accidents, try to avoid switching forms when looking over a ledge.",
		"Different karts have different strengths and weaknesses - some are very fast in Racer Mode, while others are much more effective in Hover Mode. Experiment with the different karts to see which fits your playstyle better!",
		"Want to know how you're doing in game? Compare your health and lives - represented by the wedges and pips on the top-left of the screen - to your opponents' on the top-right.",
		"You can tell each weapon's current tier by the color of the background. A white background represents Tier 1, grey is Tier 2, and black is a fully-upgraded Tier 3.",
		"Thanks to built-in safety regulators, A.I.-controlled opponents can never fall or be knocked over the edge of the levels. However, this also means they can't make jumps.",
		"The A.I. opponents are programmed to treat every other racer as an enemy. However, they have been instructed to prioritize taking down non-A.I. enemies over regular foes, so don't be surprised if you find yourself targeted by five enemies at once.",
		"Collecting and banking leaves is worth your while! Your main weapon will upgrade once at 30 points and again at 60 points. You also get a new life for every 100 points banked.",
		"You can only hold 10 leaves at once - just enough to earn a new life. Just make sure you stop by the bank eventually, otherwise those leaves are worthless.",
		"When you lose a life, you'll lose all the leaves you've gathered. But don't worry, you'll retain any points earned from banking leaves.",
		"Due to inflation, the exchange rate between points and leaves is a bit skewed: every leaf on hand can be exchanged for 10 points each in the bank.", 
		"Several koalas were hurt in the making of this game. But they got better, so it's okay.", 
		"Parents, talk to your children about Kart Battling. Because if you don't, who will?", 
		"To beat your enemies, shoot them until they are defeated.", 
		"The Koalas in this game are trained professionals and/or evil megalomaniacs. Please do not attempt to recreate any stunts you see in this game.", 
		"If you're wondering how they eat and breathe and other science facts (la la la), just repeat to yourself: 'It's just a game, I should really just relax.'",
		"If you experience discomfort, headaches, insomnia, hunger, or nirvanha while playing Koala Karts, please keep playing. It'll probably go away on its own.", 

	};
		
	/// <summary>
	/// Reached only through allTips, since TipSetter's category draw stops at 4.
	/// </summary>
	private string[] koalaFacts = new string[] {
		"Koalas are native to Australia.",
		"Koala fossils found in Australia have been dated as long ago as 20 million years.",
		"Koalas eat eucalyptus leaves and almost nothing else.",
		"An adult Koala eats about half a kilogram to one kilogram of leaves each night.",
		"The brain size of modern koalas has reduced substantially from their ancestors, possibly as an adaptation to the low energy they get from their diets.",
		"The closest living relative of the koala is the wombat.",
		"Koalas have sharp claws that help them climb trees.",
		"Just like humans, Koalas have unique fingerprints.",
		"Koalas have large noses that are colored pink or black.",
		"Outside of breeding seasons, koalas are quiet animals.",
		"A baby koala is called a ‘Joey’. When the Joey is born, it’s only about 2 centimeters long, is blind and furless and has ears which are not yet developed.",
		"Joeys live in their mother’s pouch for around six months and remain with them for another six months or so afterwards.",
		"Koalas cannot be kept legally as pets.",
		"Koalas are not bears. They are actually marsupials, which means that their young are born immature and develop in their mother’s pouch.",
		"Koalas are mostly nocturnal. Nocturnal animals like koalas are usually awake at night and asleep during the day.", 
		"Koalas sleep for part of the night and also sometimes move about in the daytime. They often sleep for up to 18-20 hours each day.",
		"Koalas communicate with each other by making a range of noises. The most startling and unexpected of these is a sound like a loud snore and then a belch.",
		
		
		
	};

	
	/// <summary>
	/// Flattened copy of all six tables in the order Start appends them: sky, cave, grave, item,
	/// general, then koala facts. LazyTipSetter stores an index into this list, so reordering the
	/// loops in Start changes which text a given index means.
	/// </summary>
	private List<string> allTips = new List<string>();
	/// <summary>
	/// Category and index of TipSetter's last pick. The array starts as zeros, which is a real pair
	/// (skyTips[0]). Start sets both to -1, which no draw produces, so after Start the first call
	/// never loops.
	/// </summary>
	private int[] tipno = new int[2];
	/// <summary>
	/// Text of the latest pick, returned by GetTip; it holds its initial value until a setter has
	/// run.
	/// </summary>
	private string peoplesHero = string.Empty;
	/// <summary>
	/// Index into allTips of LazyTipSetter's last pick; -1 lets the first draw always pass the
	/// repeat check.
	/// </summary>
	private int tipyes = -1;
	
	void Start() {
		
		tipno[0] = -1;
		tipno[1] = -1;
		
		for (int idx = 0; idx < skyTips.Length; idx++) 
	    {
			// The prefix is added to the copy, so the source arrays stay unprefixed for TipSetter.
			allTips.Add("TIP: " + skyTips[idx]);
		}
		for (int idx = 0; idx < caveTips.Length; idx++) 
	    {
			allTips.Add("TIP: " + caveTips[idx]);
		}
		for (int idx = 0; idx < graveTips.Length; idx++) 
		{
			allTips.Add("TIP: " + graveTips[idx]);
		}
		for (int idx = 0; idx < itemTips.Length; idx++) 
		{
			allTips.Add("TIP: " + itemTips[idx]);
		}
		for (int idx = 0; idx < generalTips.Length; idx++) 
		{
			allTips.Add("TIP: " + generalTips[idx]);
		}
		for (int idx = 0; idx < koalaFacts.Length; idx++) 
		{
			// Only this table gets the KOALA FACT: prefix; every other entry is marked TIP:.
			allTips.Add("KOALA FACT: " + koalaFacts[idx]);
		}
	}
	
	void Update() {

	}
	
	/// <summary>
	/// Draws a category from 0 to 4 and an index within that category's array, and stores the raw
	/// string without a prefix. Example: a draw of category 1 and index 3 gives graveTips[3] and
	/// makes tipno {1, 3}; the next call keeps drawing until it gets any other pair. Repeats are
	/// blocked only against the single previous call, and LazyTipSetter's picks are not considered.
	/// </summary>
	public void TipSetter() {
		//Assign oldno and oldyes to something that won't appear in the array initially
		int oldno = -1;
		int oldyes = -1;
		// Holds the candidate pair that is compared against tipno; a fresh array is made on each
		// call.
		int[] oldarrayno = new int[] {oldno, oldyes};
			

			// The do-while makes at least one draw even though both locals start at -1.
			do {
				// Int Random.Range excludes its upper bound, so this yields 0 to 4, one value per
				// case below.
				oldno = Random.Range(0,5);

				switch (oldno) {
					
				case 0:
					// Each index is drawn against its own array's Length, so it is always in range
					// for the chosen table.
					oldyes = Random.Range(0,skyTips.Length);
					// peoplesHero is overwritten on every pass, so the text of a rejected draw is
					// replaced by the next one.
					peoplesHero = skyTips[oldyes];
					break;
					
				case 1:
					oldyes = Random.Range(0,graveTips.Length);
					peoplesHero = graveTips[oldyes];
					break;
					
				case 2:
					oldyes = Random.Range(0,caveTips.Length);
					peoplesHero = caveTips[oldyes];
					break;

				case 3:
					oldyes = Random.Range(0,itemTips.Length);
					peoplesHero = itemTips[oldyes];
					break;
					
				case 4:
					oldyes = Random.Range(0,generalTips.Length);
					peoplesHero = generalTips[oldyes];
					break;
				default:
					peoplesHero = "Error";
					break;					
				}
				// Both values are copied before the loop test, which compares the whole pair with
				// the last call's pair; a different category with the same index counts as new.
				oldarrayno[0] = oldno;
				oldarrayno[1] = oldyes;

			} while (tipno[0] == oldarrayno[0] && tipno[1] == oldarrayno[1]);
			
				// tipno now refers to this call's array, and the next call compares against it
				// before building its own.
				tipno = oldarrayno;
	
				
	}
	
	/// <summary>
	/// Draws uniformly over allTips, so each string has the same chance whatever table it came
	/// from, and GetTip returns the prefixed text. Start must have filled the list first. The check
	/// uses tipyes only, so a text picked by TipSetter can come straight back from here.
	/// </summary>
	public void LazyTipSetter() {
		//Assign oldyes to something that won't appear in the list initially
		int oldyes = -1;
		do {
			// The upper bound is exclusive, so the index runs from 0 to Count - 1. Example: with a
			// previous index of 12, a draw of 12 loops again and a draw of 40 ends the loop.
			oldyes = Random.Range(0,allTips.Count);
			
		} while (tipyes == oldyes);
		
			// The index is remembered only after the loop, so the next call rejects this same
			// entry.
			tipyes = oldyes;
			peoplesHero = allTips[oldyes];
	}
	
	/// <summary>
	/// Draws nothing itself; TipSetter or LazyTipSetter must run to change the returned text.
	/// </summary>
	public string GetTip() {
		return peoplesHero;
	}
}

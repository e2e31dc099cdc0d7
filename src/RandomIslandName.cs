/*
 * Builds one shared, ordered pool of island name strings, and List<T> comes from the
 * System.Collections.Generic namespace imported here. The field initializer creates the empty
 * list, and the static constructor then fills it. The runtime runs that constructor once, before
 * the first use of any static member, so the list is filled before any caller reads it. The
 * constructor adds 1135 entries in source order, from index 0 to index 1134. Entries are not
 * checked for uniqueness, so a name added several times takes a separate index for each copy, and
 * every copy counts toward Count.
 */
using System.Collections.Generic;

/// <summary>
/// The class has no instance state and no lookup method, so callers read islandNames directly. Any
/// index a caller uses must lie between 0 and islandNames.Count - 1. That range is 0 to 1134 after
/// construction, unless other code has changed the list since then.
/// </summary>
public class RandomIslandName {
	/// <summary>
	/// The field is public, static and not readonly, so any code can Add, Remove or Clear entries,
	/// or assign a new list. If the field is reassigned, the filled list is replaced, and the
	/// static constructor never runs again to refill it. If the list is emptied, Count is 0. A
	/// caller that draws an index with Random.Next(Count) then gets 0, and islandNames[0] throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static List<string> islandNames = new List<string>();

	/// <summary>
	/// The field initializer runs before this body, so islandNames is already a non-null, empty
	/// list when the first Add runs. The runtime runs this body once per application domain. If it
	/// ever threw, every later use of the type would throw TypeInitializationException. The list is
	/// created with no preset capacity, so its backing array is regrown several times while the
	/// 1135 Add calls run.
	/// </summary>
	static RandomIslandName(){
		// Each Add appends at the end, so an entry's index equals the number of Add calls before
		// it. This first entry gets index 0.
		islandNames.Add("Anguilla");

		islandNames.Add("Cove Cay");

		islandNames.Add("Crocus Cay");

		// An apostrophe needs no escaping inside a C# double-quoted literal; only a double quote
		// or a backslash in a name would need an escape. This entry has index 3.
		islandNames.Add("Deadman's Cay");

		// This name is added four times, at indices 4, 162, 900 and 1012. IndexOf returns 4, and
		// LastIndexOf returns 1012. Remove with this string deletes only index 4, which shifts
		// every later entry down by one, so index 162 then holds what was at 163.
		islandNames.Add("East Cay");

		islandNames.Add("Little Scrub Island");

		islandNames.Add("Mid Cay");

		// Also added at index 352, so Contains finds the name here at index 7 and stops scanning.
		islandNames.Add("North Cay");

		islandNames.Add("Prickley Pear Cays");

		islandNames.Add("Scilly Cay");

		// This entry at index 10 is repeated at indices 446 and 681. A uniformly drawn index
		// therefore lands on this name with three chances out of 1135.
		islandNames.Add("South Cay");

		islandNames.Add("South weneger Islandhieako");

		// Added four times, at indices 12, 489, 983 and 1120. A filter such as FindAll with an
		// equality test returns four matching strings for this name.
		islandNames.Add("West Cay");

		islandNames.Add("Barbuda");

		islandNames.Add("Cinnamon Island");

		islandNames.Add("Codrington Island");

		islandNames.Add("Crump Island");

		// Repeated at index 899, so this first copy, at index 17, is the one that IndexOf reports.
		islandNames.Add("Dulcina Island");

		islandNames.Add("Exchange Island");

		islandNames.Add("Hale Gate Island");

		islandNames.Add("Hawes Island");

		islandNames.Add("Kid Island");

		islandNames.Add("Laviscounts Island");

		islandNames.Add("Lobster Island");

		islandNames.Add("Maid Island");

		islandNames.Add("Nanny Island");

		islandNames.Add("Prickly Pear Island");

		islandNames.Add("Red Head Island");

		islandNames.Add("Redonda");

		islandNames.Add("Vernon Island");

		islandNames.Add("Wicked Will Island");

		islandNames.Add("York Island");

		islandNames.Add("Indiaanskop");

		islandNames.Add("Key Cay");

		islandNames.Add("Abaco Island");

		islandNames.Add("Abner Cay");

		islandNames.Add("Adderley Cay");

		islandNames.Add("Alder Cay");

		islandNames.Add("Barton Cay");

		islandNames.Add("Allans Cay");

		islandNames.Add("Ambergris Cay");

		islandNames.Add("Anderson Cay");

		islandNames.Add("Angel Cays");

		islandNames.Add("Angle and Fish Cay");

		islandNames.Add("Anguila Islans");

		islandNames.Add("Anna Cay");

		islandNames.Add("Araway Cay");

		islandNames.Add("Archers Cay");

		islandNames.Add("Atholl Island");

		islandNames.Add("Atwood Cay");

		islandNames.Add("August Cay");

		islandNames.Add("Back Cay");

		islandNames.Add("Bamboo Cay");

		islandNames.Add("Barataria Island");

		islandNames.Add("Barn Cay");

		islandNames.Add("Barracuda Island");

		islandNames.Add("Base Line Cay");

		islandNames.Add("Beach Cay");

		islandNames.Add("Beacon Cay");

		islandNames.Add("Beak Cay");

		islandNames.Add("Bell Cay");

		islandNames.Add("Ben Cay");

		islandNames.Add("Bergkamp Cay");

		islandNames.Add("Berry Islands");

		islandNames.Add("Big Bersus Cay");

		islandNames.Add("Big Carters Cay");

		islandNames.Add("Big Cave Cay");

		// Index 67. The same string is added again at index 939.
		islandNames.Add("Big Cay");

		islandNames.Add("Big Crab Cay");

		islandNames.Add("Big Cross Cay");

		islandNames.Add("Big Egg Island");

		islandNames.Add("Big Farmer's Cay");

		islandNames.Add("Big Fish Cay");

		islandNames.Add("Big Grand Cay");

		islandNames.Add("Big Harbour Cay");

		islandNames.Add("Big Hog Cay");

		islandNames.Add("Big Jerry Cay");

		islandNames.Add("Big Joe Downer Cay");

		islandNames.Add("Big Lake Cay");

		islandNames.Add("Big Lloyd Cay");

		islandNames.Add("Big Major's Island");

		islandNames.Add("Big Pigeon Cay");

		islandNames.Add("Big Romers Cay");

		islandNames.Add("Big Thrift Harbour Cay");

		islandNames.Add("Big Whale Cay");

		islandNames.Add("Big Wood Cay");

		islandNames.Add("Billy Cay");

		islandNames.Add("Bird Cay");

		islandNames.Add("Bitter Guana Cay");

		islandNames.Add("Black Island");

		islandNames.Add("Bob Cay");

		islandNames.Add("Bock Cay");

		islandNames.Add("Bonds Cay");

		islandNames.Add("Bonefish Cay");

		// Index 94, repeated at index 545. Ordinal equality compares whole strings, so the entries
		// that end in "Island" and share the first word are separate names, not matches.
		islandNames.Add("Booby Cay");

		islandNames.Add("Bowe Cay");

		islandNames.Add("Bridges Cay");

		islandNames.Add("Brigantine Cays");

		islandNames.Add("Brown Cay");

		islandNames.Add("Brush Cay");

		islandNames.Add("Buena Vista Cay");

		islandNames.Add("Burnside Cay");

		islandNames.Add("Burroughs Cay");

		islandNames.Add("Burrow Cay");

		islandNames.Add("Bursis Cay");

		islandNames.Add("Cabbage Cay");

		islandNames.Add("Caeser Cay");

		islandNames.Add("Calabash Cay");

		islandNames.Add("Cambridge Cay");

		islandNames.Add("Carter Cay");

		islandNames.Add("Cashs Cay");

		islandNames.Add("Castle Island");

		islandNames.Add("Cat Cay");

		islandNames.Add("Catch Island");

		islandNames.Add("Catto Cay");

		islandNames.Add("Cave Cay");

		islandNames.Add("Channel Cay");

		islandNames.Add("Children's Bay Cay");

		islandNames.Add("Chub Cay");

		islandNames.Add("Cistern Cay");

		islandNames.Add("Clem Cay");

		islandNames.Add("Cluffs Cay");

		islandNames.Add("Coakley Cay");

		islandNames.Add("Cockroach Cay");

		islandNames.Add("Coco Cay");

		islandNames.Add("Cocoa Plum Cay");

		islandNames.Add("Comfort Cay");

		islandNames.Add("Compass Cay");

		islandNames.Add("Conception Island");

		islandNames.Add("Conchshell Cay");

		islandNames.Add("Cook's Cay");

		islandNames.Add("Cormorant Cay");

		islandNames.Add("Cornish Cay");

		islandNames.Add("Cotton Cay");

		islandNames.Add("Crab Cay");

		islandNames.Add("Crisby Island");

		islandNames.Add("Cross Cay");

		islandNames.Add("Culmer's Cay");

		islandNames.Add("Cupids Cay");

		islandNames.Add("Curly Cut Cays");

		islandNames.Add("Current Island");

		islandNames.Add("Dalglish Cay");

		islandNames.Add("Damas Cays");

		islandNames.Add("Danger Cay");

		islandNames.Add("Daniels Cay");

		islandNames.Add("Darby Island");

		islandNames.Add("Darvill Cay");

		islandNames.Add("Dead Mens Cays");

		// Index 148. Under the ordinal comparison that Contains and IndexOf use, this entry
		// differs from the one at index 3 by its "'s", so looking up either spelling finds only
		// that spelling.
		islandNames.Add("Deadman Cay");

		islandNames.Add("Devils Cay");

		islandNames.Add("Diamond Cay");

		islandNames.Add("Dickies Cay");

		islandNames.Add("Dilly Cay");

		islandNames.Add("Dolly's Cay");

		islandNames.Add("Doomey Cay");

		islandNames.Add("Double Breasted Cay");

		islandNames.Add("Double Headed Shot Cays");

		// Index 157, repeated at index 952.
		islandNames.Add("Dove Cay");

		islandNames.Add("Dry Cay");

		islandNames.Add("Duck Cay");

		islandNames.Add("Dufus Cay");

		islandNames.Add("Dunc Cays");

		islandNames.Add("East Cay");

		islandNames.Add("Elbow Cay");

		islandNames.Add("Elizabeth Island");

		islandNames.Add("Exuma Island");

		islandNames.Add("Factory Cays");

		islandNames.Add("Falcon Cays");

		islandNames.Add("Fanny Cay");

		islandNames.Add("Fernandez Cay");

		islandNames.Add("Fiddle Cay");

		islandNames.Add("Fifteen Feet Cay");

		islandNames.Add("Finley Cay");

		// Index 173, repeated at index 1074. The plural form at index 177, which is repeated at
		// 1075, is a different string and does not match this one.
		islandNames.Add("Fish Cay");

		islandNames.Add("Fish Hawk Cay");

		islandNames.Add("Fishing Cays");

		islandNames.Add("Flamingo Cay");

		islandNames.Add("Flat Cays");

		islandNames.Add("Foots Cay");

		islandNames.Add("Fortune Island");

		islandNames.Add("Fowl Cay");

		islandNames.Add("Frazer Hog Cay");

		islandNames.Add("French Cay");

		islandNames.Add("Frog Cay");

		islandNames.Add("Frozen Cay");

		islandNames.Add("Galliot Cay");

		islandNames.Add("Garden Cay");

		islandNames.Add("Gaulding Cay");

		islandNames.Add("Gaulin Cay");

		islandNames.Add("Geouge Island");

		islandNames.Add("Gibson Cay");

		islandNames.Add("Gibson Hog Cay");

		islandNames.Add("Ginger Cay");

		islandNames.Add("Glass Cay");

		islandNames.Add("Goat Cay");

		islandNames.Add("Gold Cay");

		islandNames.Add("Golding Cay");

		islandNames.Add("Goole Cay");

		// This literal holds a non-ASCII letter. The stored string is exactly what the compiler
		// decoded from the source file, so the file must keep an encoding that preserves the
		// letter. This entry has index 198.
		islandNames.Add("Götze Cay");

		islandNames.Add("Grand Bahama");

		islandNames.Add("Grand Cay");

		islandNames.Add("Grand Cays");

		islandNames.Add("Great Exuma Island");

		islandNames.Add("Great Guano Cay");

		islandNames.Add("Great Inagua Island");

		islandNames.Add("Great Ragged Island");

		islandNames.Add("Great Sale Cay");

		islandNames.Add("Great Stirrup Cay");

		// This first copy has index 208. The same string is added again at indices 523 and 647,
		// three copies in all.
		islandNames.Add("Green Cay");

		islandNames.Add("Green Turtle Cay");

		islandNames.Add("Griffins Cay");

		islandNames.Add("Grunt Cay");

		// This first of three copies has index 212.
		islandNames.Add("Guana Cay");

		islandNames.Add("Guanahani Cay");

		// Index 214, only two entries after the first copy of the same name at 212; a third copy
		// follows at 747. IndexOf returns 212, LastIndexOf returns 747, and RemoveAll with an
		// equality predicate deletes all three.
		islandNames.Add("Guana Cay");

		islandNames.Add("Guano Cay");

		islandNames.Add("Guincho Ginger Cay");

		islandNames.Add("Guinchos Island");

		islandNames.Add("Gun Cay");

		islandNames.Add("Gut Island");

		islandNames.Add("Haines Cay");

		islandNames.Add("Halls Pond Cay");

		islandNames.Add("Halls Islands");

		islandNames.Add("Harbour Island");

		islandNames.Add("Harvey Cay");

		islandNames.Add("Hawksbill Cay");

		islandNames.Add("Hawksnest Cay");

		islandNames.Add("Heneagua Island");

		islandNames.Add("High Cay");

		islandNames.Add("High Point Cay");

		islandNames.Add("Highbourne Cay");

		islandNames.Add("Hoffman Cay");

		islandNames.Add("Hog Cay");

		islandNames.Add("Holmes Cay");

		islandNames.Add("Inagua Island");

		islandNames.Add("India Cay");

		islandNames.Add("Iron Cay");

		islandNames.Add("Ishmael Cay");

		islandNames.Add("Jack Sparrow Cay");

		islandNames.Add("Jamaica Cay");

		islandNames.Add("James Cay");

		islandNames.Add("Jewfish Cay");

		islandNames.Add("Joe Cay");

		islandNames.Add("Joe Creek Island");

		islandNames.Add("Joe Downer Cays");

		islandNames.Add("John Downer Cays");

		islandNames.Add("Johnny's Cay");

		islandNames.Add("Johnsons Cay");

		islandNames.Add("Josephs Cay");

		islandNames.Add("Joulter Cays");

		// Index 250. The same string is added again at index 466, far down the list.
		islandNames.Add("Jumento Cays");

		islandNames.Add("Kemp Cay");

		islandNames.Add("Kits Cay");

		islandNames.Add("Knife Cay");

		islandNames.Add("Lanzadera Cay");

		islandNames.Add("Laudrup Cay");

		islandNames.Add("Laughing Bird Cay");

		islandNames.Add("Lee Stocking Island");

		islandNames.Add("Leonard Cay");

		islandNames.Add("Levi Island");

		islandNames.Add("Lightbourn's Cay");

		islandNames.Add("Lignumvitae Cay");

		islandNames.Add("Linder Cay");

		islandNames.Add("Little Abaco Island");

		islandNames.Add("Little Bell Cay");

		islandNames.Add("Little Bersus Cay");

		islandNames.Add("Little Carters Island");

		islandNames.Add("Little Cat Island");

		islandNames.Add("Little Cave Cay");

		islandNames.Add("Little Cay");

		islandNames.Add("Little Cistern Cay");

		islandNames.Add("Little Crab Cay");

		islandNames.Add("Little Darby Island");

		islandNames.Add("Little Exuma Island");

		islandNames.Add("Little Farmer's Cay");

		islandNames.Add("Little Grand Cay");

		islandNames.Add("Little Guana Cay");

		islandNames.Add("Little Cuana Cay");

		islandNames.Add("Little Harbour Cay");

		islandNames.Add("Little Inagua Island");

		islandNames.Add("Little Island");

		islandNames.Add("Little Joe Downer Cay");

		islandNames.Add("Little Lloyd Cay");

		islandNames.Add("Little Major's Island");

		islandNames.Add("Little Nurse Cay");

		islandNames.Add("Little Petit Cay");

		islandNames.Add("Little Pimlico Cay");

		islandNames.Add("Little Ragged Island");

		islandNames.Add("Little Romers Cay");

		islandNames.Add("Little Sale Cay");

		islandNames.Add("Little Stirrup Cay");

		islandNames.Add("Little Walker Cay");

		islandNames.Add("Little Wax Cay");

		islandNames.Add("Little Whale Cay");

		islandNames.Add("Lizard Cay");

		islandNames.Add("Lobos Cay");

		islandNames.Add("Lobster Cay");

		islandNames.Add("Lockhart Cay");

		islandNames.Add("Loggerhead Cay");

		islandNames.Add("Lone Pine Cay");

		// Index 300, repeated at index 1025.
		islandNames.Add("Long Cay");

		islandNames.Add("Lovely Bay Cays");

		islandNames.Add("Low Cay");

		islandNames.Add("Low Water Harbour Cay");

		islandNames.Add("Lower Crisby Cay");

		islandNames.Add("Lubbers Quarters Cay");

		islandNames.Add("Lucian Cay");

		islandNames.Add("Lyford Cay");

		islandNames.Add("Lynyard Cay");

		islandNames.Add("Madam Dau's Cay");

		islandNames.Add("Madeira Cay");

		islandNames.Add("Major's Island");

		islandNames.Add("Mamma Rhonda Cay");

		islandNames.Add("Man Head Cay");

		islandNames.Add("Man Island");

		islandNames.Add("Man O' War Cay");

		islandNames.Add("Mancini Cay");

		islandNames.Add("Mangrove Cay");

		islandNames.Add("Mangrove Island");

		islandNames.Add("Manjack Cay");

		islandNames.Add("Margaret Cay");

		islandNames.Add("Mariguana Island");

		islandNames.Add("Marine Cay");

		islandNames.Add("Market Fish Cay");

		islandNames.Add("Mary Cays");

		islandNames.Add("Mastic Cay");

		islandNames.Add("Mat Lowe's Cay");

		islandNames.Add("Mayaguana");

		islandNames.Add("Maycock Cay");

		islandNames.Add("Meeks Patch Island");

		islandNames.Add("Melita Cay");

		islandNames.Add("Middle Bight Cay");

		islandNames.Add("Mira Por Vos Islands");

		// Index 333. The very next Add repeats this string, giving index 334.
		islandNames.Add("Money Cay");

		// Index 334, a copy of the entry just before it. Remove deletes only the first copy at 333
		// and leaves this one, which moves down to 333.
		islandNames.Add("Money Cay");

		islandNames.Add("Moores Island");

		islandNames.Add("Moosha Cay");

		islandNames.Add("Moraine Cay");

		islandNames.Add("Moriah Harbour Cay");

		islandNames.Add("Mouth Of Harbou Cay");

		islandNames.Add("Muertos Cays");

		islandNames.Add("Nairn Cay");

		islandNames.Add("New Cay");

		islandNames.Add("New Providence");

		islandNames.Add("Newton Cay");

		islandNames.Add("Noah Bethel Cays");

		islandNames.Add("Noname Cay");

		islandNames.Add("Norman Cay");

		islandNames.Add("Norman's Pond Cay");

		islandNames.Add("North Andros");

		islandNames.Add("North Bimini");

		islandNames.Add("North Cat Cay");

		islandNames.Add("North Cay");

		islandNames.Add("North Elbow Cay");

		islandNames.Add("North Halls Cay");

		islandNames.Add("Northern Eleuthera");

		islandNames.Add("Northwest Cay");

		islandNames.Add("Noss Mangrove Island");

		islandNames.Add("Nun Jack Cay");

		islandNames.Add("Nurse Cay");

		islandNames.Add("Nurse Channel Cay");

		islandNames.Add("O'Brien Cay");

		islandNames.Add("Obama Cay");

		islandNames.Add("Ocean Cay");

		islandNames.Add("Old Yankee Cay");

		islandNames.Add("Orange Cay");

		islandNames.Add("Outer Point Cay");

		islandNames.Add("Over Yonder Cay");

		islandNames.Add("Overmars Cay");

		islandNames.Add("Oyster Cay");

		islandNames.Add("Paradise Island");

		islandNames.Add("Parrot Cays");

		islandNames.Add("Paw Paw Cay");

		islandNames.Add("Peace and Plenty Island");

		islandNames.Add("Pear Cay");

		// This name is added five times, at indices 375, 669, 963, 1034 and 1094, more often than
		// any other name checked here.
		islandNames.Add("Pelican Cay");

		islandNames.Add("Pensacola Cays");

		islandNames.Add("Perpall's Cay");

		islandNames.Add("Petit Cay");

		islandNames.Add("Pierre Island");

		islandNames.Add("Pigeon Cay");

		islandNames.Add("Pimlico Cays");

		islandNames.Add("Pimlico Island");

		islandNames.Add("Pine Cay");

		islandNames.Add("Pine Tree Cay");

		islandNames.Add("Pineapple Cays");

		islandNames.Add("Pipe Cay");

		islandNames.Add("Pirate Island");

		islandNames.Add("Plana Cays");

		islandNames.Add("Plum Cays");

		islandNames.Add("Pot Cay");

		islandNames.Add("Potter Cay");

		islandNames.Add("Powell Cay");

		islandNames.Add("Prime Cay");

		islandNames.Add("Pumpion Cay");

		islandNames.Add("Racoon Cay");

		islandNames.Add("Rainbow Cay");

		islandNames.Add("Randall's Cay");

		islandNames.Add("Rat Cay");

		islandNames.Add("Ratman Cay");

		islandNames.Add("Red Shank Cay");

		islandNames.Add("Redknapp Cay");

		islandNames.Add("Reid Cay");

		islandNames.Add("Rock Harbour Cays");

		islandNames.Add("Roker Cay");

		islandNames.Add("Rose Island");

		islandNames.Add("Royal Island");

		islandNames.Add("Rudder Cut Cay");

		islandNames.Add("Rutter Cut Cay");

		// Index 409, added again at index 410 by the next line.
		islandNames.Add("Rum Cay");

		// Index 410, a copy of the entry at 409. A Distinct pass over the list would keep only the
		// first of the two.
		islandNames.Add("Rum Cay");

		islandNames.Add("Russell Island");

		islandNames.Add("Saddle Back Cay");

		islandNames.Add("Saddle Cay");

		islandNames.Add("Sailor's Choice Cay");

		islandNames.Add("Saint Georges Cay");

		islandNames.Add("Sales Cay");

		islandNames.Add("Salt Cay");

		islandNames.Add("Salt Pond Cay");

		islandNames.Add("Samama Cays");

		islandNames.Add("Samana Cay");

		islandNames.Add("Samphire Cay");

		islandNames.Add("Sampson Cay");

		islandNames.Add("Sand Bank Cays");

		islandNames.Add("Sanders Island");

		// Index 425, repeated at index 536.
		islandNames.Add("Sandy Cay");

		islandNames.Add("Sandy Harbour Cay");

		islandNames.Add("Sapodilla Cay");

		islandNames.Add("Schooner Cays");

		islandNames.Add("Scotland Cay");

		islandNames.Add("Scrub Cays");

		islandNames.Add("Seal Cay");

		islandNames.Add("Sheep Cay");

		islandNames.Add("Ship Channel Cay");

		islandNames.Add("Shroud Cay");

		islandNames.Add("Silver Cay");

		islandNames.Add("Simms Cay");

		islandNames.Add("Sister Cays");

		islandNames.Add("Six Shilling Cays");

		islandNames.Add("Smith Cay");

		islandNames.Add("Snake Cay");

		islandNames.Add("Snapper Cay");

		islandNames.Add("Sneijder Cay");

		islandNames.Add("Soldier Cay");

		islandNames.Add("South Bimini");

		islandNames.Add("South Cat Cay");

		// Second of three copies, at index 446, after indices 10 and before 681.
		islandNames.Add("South Cay");

		islandNames.Add("South Channel Cay");

		islandNames.Add("South Spot Cay");

		islandNames.Add("South Mangrove Cays");

		islandNames.Add("South Stirrup Cay");

		islandNames.Add("Southeast Cay");

		islandNames.Add("Southern Cay");

		islandNames.Add("Spanish Cay");

		islandNames.Add("Spanish Wells Cay");

		islandNames.Add("Staniard Cay");

		islandNames.Add("Staniel Cay");

		islandNames.Add("Steamer Cay");

		islandNames.Add("Stocking Island");

		islandNames.Add("Strachan Cay");

		islandNames.Add("Stranger Cay");

		islandNames.Add("Sugar Loaf Cay");

		islandNames.Add("Tarzan Cay");

		islandNames.Add("Tear Coat Cay");

		islandNames.Add("Tee Cay");

		islandNames.Add("Thatch Cays");

		// Index 466, a copy of the entry at 250. Removing one copy leaves the other in place.
		islandNames.Add("Jumento Cays");

		islandNames.Add("Thomas Cay");

		islandNames.Add("Thompson Cay");

		islandNames.Add("Tilloo Cay");

		islandNames.Add("Top Cay");

		islandNames.Add("Tumar Cay");

		islandNames.Add("Turner Cay");

		islandNames.Add("Twin Cays");

		islandNames.Add("Umbrella Cay");

		islandNames.Add("Upper Cay");

		islandNames.Add("Upper Channel Cay");

		islandNames.Add("Upper Samphier Cay");

		islandNames.Add("Upper Sandy Harbour Cay");

		islandNames.Add("Van Persie Cay");

		islandNames.Add("Victory Cays");

		islandNames.Add("Vigilant Cay");

		islandNames.Add("Waderick Wells Cay");

		islandNames.Add("Walker Cay");

		islandNames.Add("Water Cay");

		islandNames.Add("Watling Island");

		islandNames.Add("Wax Cay");

		islandNames.Add("Weatherford Cay");

		islandNames.Add("Well Cay");

		// Second of four copies, at index 489.
		islandNames.Add("West Cay");

		islandNames.Add("West Shroud Cay");

		islandNames.Add("Wet Cay");

		islandNames.Add("Whale Cay");

		islandNames.Add("White Bay Cay");

		islandNames.Add("White Cay");

		islandNames.Add("William Cay");

		islandNames.Add("William Island");

		islandNames.Add("Willis Cay");

		islandNames.Add("Wilson Cay");

		islandNames.Add("Wiltshires Cay");

		islandNames.Add("Windermere Island");

		islandNames.Add("Wood Cay");

		islandNames.Add("Woolen Dean Cay");

		islandNames.Add("Yellow Cay");

		islandNames.Add("Young Cay");

		islandNames.Add("Yuma Island");

		islandNames.Add("Zlatan Cay");

		islandNames.Add("Culpepper Island");

		islandNames.Add("Anegada");

		islandNames.Add("Beef Island");

		islandNames.Add("Bellamy Cay");

		islandNames.Add("Carvel Rock");

		// Index 512, repeated at index 1061.
		islandNames.Add("Cockroach Island");

		islandNames.Add("East Seal Dog Island");

		islandNames.Add("Eustatia Island");

		islandNames.Add("Fallen Jerusalem Island");

		islandNames.Add("Frenchman's Cay");

		islandNames.Add("George Dog Island");

		islandNames.Add("Ginger Island");

		islandNames.Add("Great Camanoe");

		islandNames.Add("Great Dog Island");

		islandNames.Add("Great Thatch");

		islandNames.Add("Great Tobago Island");

		islandNames.Add("Green Cay");

		islandNames.Add("Guana Island");

		islandNames.Add("Jost Van Dyke");

		islandNames.Add("Little Camanoe");

		islandNames.Add("Little Jerusalem Island");

		islandNames.Add("Little Jost Van Dyke");

		islandNames.Add("Little Seal Dog Island");

		islandNames.Add("Little Thatch");

		islandNames.Add("Marina Cay");

		islandNames.Add("Mosquito Island");

		islandNames.Add("Norman Island");

		islandNames.Add("Peter Island");

		islandNames.Add("Saba Rock");

		islandNames.Add("Sandy Cay");

		islandNames.Add("Sandy Spit");

		islandNames.Add("Virgin Gorda");

		islandNames.Add("West Dog Island");

		islandNames.Add("Cayman Brac");

		islandNames.Add("Little Cayman Brac");

		islandNames.Add("First Cay");

		islandNames.Add("Grand Cayman");

		islandNames.Add("Barkers Cay");

		// Index 545, a copy of the entry at 94.
		islandNames.Add("Booby Cay");

		islandNames.Add("Duck Pond Cay");

		islandNames.Add("Sand Cay");

		islandNames.Add("Little Cayman");

		islandNames.Add("Owen Island");

		islandNames.Add("Bajo Nuevo Bank");

		islandNames.Add("Cayos de Albuquerque");

		islandNames.Add("Cayos de Este Sudeste");

		islandNames.Add("Providencia Island");

		islandNames.Add("Quita Sueno Bank");

		islandNames.Add("Roncador Bank");

		islandNames.Add("Santa Catalina Island");

		islandNames.Add("Serrana Bank");

		islandNames.Add("Serranilla Bank");

		islandNames.Add("Canarreos Archipelago");

		islandNames.Add("Isla de la Juventud");

		islandNames.Add("Cayo Largo del Sur");

		islandNames.Add("Cayo Ines de Soto");

		islandNames.Add("Colorados Archipelago");

		islandNames.Add("Cayo Levisa");

		islandNames.Add("Cayo Punta Arenas");

		islandNames.Add("Cayo Buenavista");

		islandNames.Add("Cayo Santa Maria");

		islandNames.Add("Jardines del Rey");

		islandNames.Add("Cayo Guillermo");

		islandNames.Add("Cayo Coco");

		islandNames.Add("Cayo Esquivel");

		islandNames.Add("Cayo Romano");

		islandNames.Add("Cayo Guajaba");

		islandNames.Add("Cayo Sabinal");

		islandNames.Add("Cayo Saetia");

		islandNames.Add("Jardines de la Reina");

		islandNames.Add("Cayo Cruz del Padre");

		islandNames.Add("Cayo Fragoso");

		// Index 579; the next entry, at 580, ends with the same non-ASCII word. Ordinal equality
		// compares UTF-16 code units, so a caller's string that uses a plain "c" in place of this
		// letter does not match.
		islandNames.Add("Curaçao");

		islandNames.Add("Klein Curaçao");

		islandNames.Add("Dominica");

		islandNames.Add("Saona Island");

		islandNames.Add("Beata Island");

		islandNames.Add("Alto Velo Island");

		islandNames.Add("Catalinita Island");

		islandNames.Add("Cabritos Island");

		islandNames.Add("Barbarita Island");

		islandNames.Add("Silver Bank");

		islandNames.Add("Navidad Bank");

		islandNames.Add("Islita Island");

		islandNames.Add("La Matica Island");

		islandNames.Add("Calivigny Island");

		islandNames.Add("Fota Island");

		// Index 594, repeated at index 956.
		islandNames.Add("Frigate Island");

		// Index 595. The same string is added again at indices 648 and 746.
		islandNames.Add("Green Island");

		islandNames.Add("Grenada");

		islandNames.Add("Hog Island");

		islandNames.Add("Hope Island");

		islandNames.Add("Jack Adam Island");

		islandNames.Add("Large Island");

		islandNames.Add("Les Tantes");

		islandNames.Add("Levera Island");

		islandNames.Add("Mabouya Island");

		islandNames.Add("Marquis Island");

		islandNames.Add("Mushroom Island");

		islandNames.Add("Pearls Rock");

		islandNames.Add("Petite Dominique");

		islandNames.Add("Ramier Island");

		islandNames.Add("Redoda");

		islandNames.Add("Ronde Island");

		islandNames.Add("Saline Island");

		islandNames.Add("Sandy Island");

		islandNames.Add("Soubisse Island");

		islandNames.Add("Sugar Loaf Island");

		islandNames.Add("The Sisters");

		islandNames.Add("White Island");

		// Index 617. An accented letter can be written as one precomposed code point or as a base
		// letter plus a combining mark. Ordinal comparison treats those two forms as different
		// strings, so a lookup must use the same form that this literal has.
		islandNames.Add("La Désirade");

		islandNames.Add("Gonâve Island");

		islandNames.Add("Île à Vache");

		islandNames.Add("Île de Anacaona");

		islandNames.Add("Guanaja");

		islandNames.Add("Roatan");

		islandNames.Add("Hog Islands");

		islandNames.Add("Utila");

		islandNames.Add("Misteriosa Bank");

		islandNames.Add("Rosario Bank");

		islandNames.Add("Asafa Cay");

		islandNames.Add("Bare Bush Cay");

		islandNames.Add("Big Pelican Cay");

		islandNames.Add("Big Portland Cay");

		islandNames.Add("Blake Cay");

		islandNames.Add("Blower Rock");

		islandNames.Add("Bogue Islands");

		islandNames.Add("Bolt Cay");

		islandNames.Add("Bush Cay");

		islandNames.Add("Bushy Cay");

		islandNames.Add("Cabarita Island");

		islandNames.Add("Careening Cay");

		islandNames.Add("Christmas Island");

		islandNames.Add("Dolphin Island");

		islandNames.Add("Drunken Man's Cay");

		islandNames.Add("East Crall");

		islandNames.Add("Emerald Island");

		islandNames.Add("Fort Cay");

		islandNames.Add("Gordon Cay");

		islandNames.Add("Great Goat Island");

		// Third copy of the name first added at index 208; this one has index 647.
		islandNames.Add("Green Cay");

		islandNames.Add("Green Island");

		islandNames.Add("Gun Cay");

		islandNames.Add("Hogsty Cay");

		islandNames.Add("Sandals Cay");

		islandNames.Add("Lilyroot Cay");

		islandNames.Add("Lime Cay");

		islandNames.Add("Little Goat Island");

		islandNames.Add("Little Pelican Cay");

		islandNames.Add("Little Portland Cay");

		islandNames.Add("Long Island");

		islandNames.Add("Maiden Cay");

		islandNames.Add("Man O' War Cays");

		islandNames.Add("Mango Cay");

		islandNames.Add("Mid Crall");

		islandNames.Add("Middle Cay");

		islandNames.Add("Monkey Island");

		islandNames.Add("Morant Cays");

		islandNames.Add("Navy Island");

		islandNames.Add("Needles");

		islandNames.Add("One Tree Island");

		islandNames.Add("Pedro Cays");

		// Second of five copies, at index 669.
		islandNames.Add("Pelican Cay");

		islandNames.Add("Pellew Island");

		islandNames.Add("Pigeon Island");

		islandNames.Add("Portland Rock");

		islandNames.Add("Rackhams Cay");

		islandNames.Add("Refuge Cay");

		islandNames.Add("Rocky Cay");

		islandNames.Add("Salt Island");

		islandNames.Add("Sandbank Cay");

		islandNames.Add("Santamaria Island");

		islandNames.Add("Sapphire Island");

		islandNames.Add("Short Island");

		islandNames.Add("South Cay");

		islandNames.Add("Southwest Rock");

		islandNames.Add("Tern Cay");

		islandNames.Add("Usain Cay");

		islandNames.Add("West Crall");

		islandNames.Add("Woods Island");

		islandNames.Add("Yohan Cay");

		islandNames.Add("Bats Island");

		islandNames.Add("Bonchard");

		islandNames.Add("Cay Pinsonelle");

		islandNames.Add("Diamond Rock");

		islandNames.Add("Dupre Island");

		islandNames.Add("Gros Ilet");

		islandNames.Add("Grotte Rock");

		islandNames.Add("Ile Chancel");

		islandNames.Add("Ile Petite Grenade");

		islandNames.Add("Ilet A Eau");

		islandNames.Add("Ilet A Ramiers");

		islandNames.Add("Ilet A Tois Roux");

		islandNames.Add("Ilet Au Rat");

		islandNames.Add("Ilet Aubin");

		islandNames.Add("Ilet Baude");

		islandNames.Add("Ilet Boisseau");

		islandNames.Add("Ilet Cabrits");

		islandNames.Add("Ilet Chevalier");

		islandNames.Add("Ilet De La Rose");

		islandNames.Add("Ilet Des Chardons");

		islandNames.Add("Ilet Du Galion");

		islandNames.Add("Ilet Duchamp");

		islandNames.Add("Ilet Duquesnay");

		islandNames.Add("Ilet Fregate");

		islandNames.Add("Ilet Hardy");

		islandNames.Add("Ilet La Perle");

		islandNames.Add("Ilet Lapin");

		islandNames.Add("Ilet Lavigne");

		islandNames.Add("Ilet Lezard");

		islandNames.Add("Ilet Long");

		islandNames.Add("Ilet Madame");

		islandNames.Add("Ilet Metrente");

		islandNames.Add("Ilet Oscar");

		islandNames.Add("Ilet Pele");

		islandNames.Add("Ilet Petit Piton");

		islandNames.Add("Ilet Petit Vincent");

		islandNames.Add("Ilet Petite Martinique");

		islandNames.Add("Ilet Ragot");

		islandNames.Add("Ilet Ramville");

		islandNames.Add("Ilet Tartane");

		islandNames.Add("Ilet Thiery");

		islandNames.Add("Ilets Aux Chiens");

		islandNames.Add("Les Trois Ilets");

		islandNames.Add("Martinique");

		islandNames.Add("Petit Ilet");

		islandNames.Add("Petit Ilet Duprey");

		islandNames.Add("Sugarloaf Rock");

		islandNames.Add("Table Au Diable");

		islandNames.Add("Trou Terre Island");

		islandNames.Add("Isla Cozumel");

		islandNames.Add("Isla Contoy");

		islandNames.Add("Isla Mujeres");

		islandNames.Add("Goat Islet");

		islandNames.Add("Little Redonda");

		islandNames.Add("Montserrat");

		islandNames.Add("Bonaire");

		islandNames.Add("Camia");

		islandNames.Add("Cow and Calf");

		islandNames.Add("Green Island");

		// Third copy of the name at 212 and 214; this one has index 747, the value LastIndexOf
		// returns for it.
		islandNames.Add("Guana Cay");

		islandNames.Add("Hen and Chicken");

		islandNames.Add("Isla Makuka");

		islandNames.Add("Kadoesji");

		islandNames.Add("Klein Bonaire");

		islandNames.Add("Little Island");

		islandNames.Add("Little Key");

		islandNames.Add("Mal Aborder");

		islandNames.Add("Meeuwtje");

		islandNames.Add("Mollibeday Rots");

		islandNames.Add("Pelican Island");

		islandNames.Add("Penso");

		islandNames.Add("Rancho");

		islandNames.Add("Saba");

		islandNames.Add("Sint Eustatius");

		islandNames.Add("Sapate Eiland");

		islandNames.Add("Willemberg");

		islandNames.Add("Corn Island");

		islandNames.Add("Miskito Cays");

		islandNames.Add("Pearl Cays");

		islandNames.Add("Bajo Evelyn");

		islandNames.Add("Cabeza de Perro");

		islandNames.Add("Cayo Ahogado");

		islandNames.Add("Cayo Alfenique");

		islandNames.Add("Cayo Algodones");

		islandNames.Add("Cayo Arenas");

		islandNames.Add("Cayo Ballena");

		islandNames.Add("Cayo Batata");

		islandNames.Add("Cayo Bayo");

		islandNames.Add("Cayo Berberia");

		islandNames.Add("Cayo Botella");

		islandNames.Add("Cayo Cabritas");

		islandNames.Add("Cayo Caracoles");

		islandNames.Add("Cayo Caribe");

		islandNames.Add("Cayo Chiva");

		islandNames.Add("Cayo Collado");

		islandNames.Add("Cayo Corral");

		islandNames.Add("Cayo Diablo");

		islandNames.Add("Cayo Don Luis");

		islandNames.Add("Cayo Enrique");

		islandNames.Add("Cayo Fanduca");

		islandNames.Add("Cayo Icacos");

		islandNames.Add("Cayo Jalova");

		islandNames.Add("Cayo Jalovita");

		islandNames.Add("Cayo Lobito");

		islandNames.Add("Cayo Lobo");

		islandNames.Add("Cayo Lobos");

		islandNames.Add("Cayo Maria Langa");

		islandNames.Add("Cayo Mata Seca");

		islandNames.Add("Cayo Matojo");

		islandNames.Add("Cayo Morrillo");

		islandNames.Add("Cayo Norte");

		islandNames.Add("Cayo Palomas");

		islandNames.Add("Cayo Parguera");

		islandNames.Add("Cayo Pinerito");

		islandNames.Add("Cayo Pirata");

		islandNames.Add("Cayo Puerca");

		islandNames.Add("Cayo Raton");

		islandNames.Add("Cayo Real");

		islandNames.Add("Cayo Rio");

		islandNames.Add("Cayo Santiago");

		islandNames.Add("Cayo Sombrerito");

		islandNames.Add("Cayo Terremoto");

		islandNames.Add("Cayo Tiburon");

		islandNames.Add("Cayo Verde");

		islandNames.Add("Cayo Vieques");

		islandNames.Add("Cayo Yerba");

		islandNames.Add("Cayo de Tierra");

		islandNames.Add("Cayo del Agua");

		islandNames.Add("Cayos Cabezazos");

		islandNames.Add("Cayos Caribes");

		islandNames.Add("Cayos de Barca");

		// Index 819; this literal also contains a non-ASCII letter, and the same encoding and
		// normal-form rules apply to it.
		islandNames.Add("Cayos de Caña Gorda");

		islandNames.Add("Cayos de Caracoles");

		islandNames.Add("Cayos de Pajaros");

		islandNames.Add("Cayos de Ratones");

		islandNames.Add("Cayos Geniqui");

		islandNames.Add("El Ancon");

		islandNames.Add("El Mono");

		islandNames.Add("Isla de Cardona");

		islandNames.Add("Isla del Erio");

		islandNames.Add("Isla Cabras");

		islandNames.Add("Isla Chiva");

		islandNames.Add("Isla Cueva");

		islandNames.Add("Isla de Cerro Gordo");

		islandNames.Add("Isla de Cabras");

		islandNames.Add("Isla de las Palomas");

		islandNames.Add("Isla de Ramos");

		islandNames.Add("Isla Guachinanga");

		islandNames.Add("Isla Guayacan");

		islandNames.Add("Isla La Cancora");

		islandNames.Add("Isla Magueyes");

		islandNames.Add("Isla Matei");

		islandNames.Add("Isla Morrillito");

		islandNames.Add("Isla Palominitos");

		islandNames.Add("Isla Piedra");

		islandNames.Add("Isla Puerca");

		islandNames.Add("Isla San Juan");

		islandNames.Add("Isla Yallis");

		islandNames.Add("Isletas de Garzas");

		islandNames.Add("Islote de Juan Perez");

		islandNames.Add("Isla de Ratones");

		islandNames.Add("Isla de Vieques");

		islandNames.Add("Islote Numero dos");

		islandNames.Add("Isla Palominos");

		islandNames.Add("Isla Pineros");

		islandNames.Add("La Blanquilla");

		islandNames.Add("La Cordillera");

		islandNames.Add("Las Cabritas");

		islandNames.Add("Las Cucarachas");

		islandNames.Add("Las Hermanas");

		islandNames.Add("Las Lavanderas del Este");

		islandNames.Add("Las Lavanderas del Oeste");

		islandNames.Add("Los Farallones");

		islandNames.Add("Los Gemelos");

		islandNames.Add("Los Negritos");

		islandNames.Add("Mata Redonda");

		islandNames.Add("Pela");

		islandNames.Add("Pelaita");

		islandNames.Add("Penon Brusi");

		islandNames.Add("Penon de Afuera");

		islandNames.Add("Penon de San Jorge");

		islandNames.Add("Piedra Stevens");

		islandNames.Add("Piedra del Norte");

		islandNames.Add("Piragua de Adentro");

		islandNames.Add("Piragua de Afuera");

		islandNames.Add("Punta Larga");

		islandNames.Add("Punta Mosquitos");

		islandNames.Add("Roca Alcatraz");

		islandNames.Add("Roca Cocinera");

		islandNames.Add("Roca Cucaracha");

		islandNames.Add("Roca Culumna");

		islandNames.Add("Roca Ola");

		islandNames.Add("Roca Resuello");

		islandNames.Add("Roca Speck");

		islandNames.Add("Roca Velasquez");

		islandNames.Add("Tres Hermanas");

		islandNames.Add("Tres Hermanos");

		islandNames.Add("Île Boulanger");

		islandNames.Add("Île Chevreau");

		islandNames.Add("Île Coco");

		islandNames.Add("Île du Pain de sucre");

		islandNames.Add("Île Frégate");

		islandNames.Add("Île Mancel");

		islandNames.Add("Île Pelé");

		islandNames.Add("Îles des Grenadins");

		islandNames.Add("Île Toc Vers");

		islandNames.Add("Roche le Boeuf");

		islandNames.Add("Booby Island");

		islandNames.Add("Crokus Cay");

		islandNames.Add("Dalzel Island");

		islandNames.Add("Dodan Island");

		islandNames.Add("Dulcina Island");

		islandNames.Add("East Cay");

		islandNames.Add("Eden Island");

		islandNames.Add("Fahie Island");

		islandNames.Add("Friars Island");

		islandNames.Add("Gardner Island");

		islandNames.Add("Garvey Island");

		islandNames.Add("Golden Cay");

		islandNames.Add("Jessop Island");

		islandNames.Add("Maddens");

		islandNames.Add("Meves Island");

		islandNames.Add("Nevis");

		islandNames.Add("Otters Island");

		// Index 912. Contains matches whole strings only, so this entry is not found by searching
		// for the longer names that begin with the same two words, at indices 461 and 614, and it
		// does not find them either.
		islandNames.Add("Sugar Loaf");

		islandNames.Add("Vambelle Island");

		islandNames.Add("Bateaux Island");

		islandNames.Add("Bouche Island");

		islandNames.Add("Choc Island");

		islandNames.Add("Dennery Island");

		islandNames.Add("Des Bateaux Island");

		islandNames.Add("Fourer Island");

		islandNames.Add("Fous Island");

		islandNames.Add("Fregate Island");

		islandNames.Add("Gros Island");

		islandNames.Add("Lapins Island");

		islandNames.Add("Maria Islands");

		islandNames.Add("Rat Island");

		islandNames.Add("Rouche Island");

		islandNames.Add("Saint Lucia");

		islandNames.Add("Scorpion Island");

		islandNames.Add("Part of the island Saint Martin");

		islandNames.Add("Caye Verte");

		islandNames.Add("Crowl Rock");

		// Index 932. It differs from the entry at 693 only in its first word, and its second word
		// uses an accented capital that the entry at 693 spells plainly, so equality treats the
		// second words as different too.
		islandNames.Add("Grand Îlet");

		islandNames.Add("Petite Clef");

		islandNames.Add("Pinel");

		islandNames.Add("Rocher de l'Anse Marcel");

		islandNames.Add("All Awash Island");

		islandNames.Add("Baliceaux Island");

		islandNames.Add("Battowia Island");

		islandNames.Add("Big Cay");

		islandNames.Add("Brooks Rock");

		islandNames.Add("Bullet Cay");

		islandNames.Add("Bequia");

		islandNames.Add("Cactus Cay");

		islandNames.Add("Canouan Baleine");

		islandNames.Add("Canouan Island");

		islandNames.Add("Catholic Island");

		islandNames.Add("Chateaubelair Island");

		islandNames.Add("Church Cay");

		islandNames.Add("Cow And Calves Islands");

		islandNames.Add("Dike Island");

		islandNames.Add("Double Rock");

		islandNames.Add("Dove Cay");

		islandNames.Add("Dove Island");

		islandNames.Add("Duvernette Islet");

		islandNames.Add("Ellen Rock");

		islandNames.Add("Frigate Island");

		islandNames.Add("Isle a Quatre");

		islandNames.Add("L'Islot");

		islandNames.Add("Mayreau");

		islandNames.Add("Middle Cay");

		islandNames.Add("Milligan Cay");

		islandNames.Add("Mustique");

		// Third of five copies, at index 963.
		islandNames.Add("Pelican Cay");

		islandNames.Add("Petit Cannouan");

		islandNames.Add("Petit Cay");

		islandNames.Add("Petit Mustique");

		islandNames.Add("Petit Nevis");

		islandNames.Add("Petit Saint Vincent");

		islandNames.Add("Petit Tobac");

		islandNames.Add("Pigeon Island");

		islandNames.Add("Pillories");

		islandNames.Add("Prune Island");

		islandNames.Add("Punaise");

		islandNames.Add("Rabbit Island");

		islandNames.Add("Red Island");

		islandNames.Add("Saint Elairs Cay");

		// Index 977. The same string is added at 547 before it and at 1041 after it.
		islandNames.Add("Sand Cay");

		islandNames.Add("Savan Island");

		islandNames.Add("Semplars Cay");

		islandNames.Add("Tobago Cays");

		islandNames.Add("Syrup Cay");

		islandNames.Add("Union Island");

		islandNames.Add("West Cay");

		islandNames.Add("Wilks Island");

		islandNames.Add("Young Island");

		islandNames.Add("Caledonia Island");

		islandNames.Add("Chacachacare");

		islandNames.Add("Carrera Island");

		islandNames.Add("Huevos");

		islandNames.Add("Lenagan Island");

		islandNames.Add("Monos");

		islandNames.Add("Pelican Island");

		islandNames.Add("Saut d'Eau");

		islandNames.Add("Sisters' Rock");

		islandNames.Add("Soldado Rock");

		islandNames.Add("Tobago");

		islandNames.Add("Trinidad");

		islandNames.Add("Mona Island");

		islandNames.Add("Bay Cay");

		islandNames.Add("Belle Isle");

		islandNames.Add("Big Cameron Cay");

		islandNames.Add("Big Sand Cay");

		islandNames.Add("Blue Hills Island");

		// Index 1004, a copy of the entry at 895.
		islandNames.Add("Booby Island");

		islandNames.Add("Breeches Island");

		islandNames.Add("Bush Cay");

		islandNames.Add("Conch Cay");

		islandNames.Add("Dellis Cay");

		islandNames.Add("Dikish Cay");

		islandNames.Add("Donna Cay");

		islandNames.Add("East Caicos");

		islandNames.Add("East Cay");

		islandNames.Add("Fish Cays");

		islandNames.Add("Five Cays");

		islandNames.Add("Fort George Cay");

		islandNames.Add("French Cay");

		islandNames.Add("Gibb Cay");

		islandNames.Add("Grad Caicos");

		islandNames.Add("Highas Cay");

		islandNames.Add("Hog Cay");

		islandNames.Add("Iguana Cay");

		islandNames.Add("Joe Grants Cay");

		islandNames.Add("Little Ambergris Cay");

		islandNames.Add("Little Water Cay");

		islandNames.Add("Long Cay");

		islandNames.Add("Major Hill Cay");

		islandNames.Add("Mangrove Cay");

		islandNames.Add("Middle Caicos");

		islandNames.Add("Middle Creek Cay");

		islandNames.Add("Middleton Cay");

		islandNames.Add("Nigger Cay");

		islandNames.Add("North Caicos");

		islandNames.Add("Parrot Cay");

		islandNames.Add("Pelican Cay");

		islandNames.Add("Penniston Cay");

		islandNames.Add("Pine Cay");

		islandNames.Add("Plandon Cay");

		islandNames.Add("Providenciales");

		islandNames.Add("Sail Rock Island");

		// Index 1040. The same string is added at 417 before it and at 1105 after it.
		islandNames.Add("Salt Cay");

		islandNames.Add("Sand Cay");

		islandNames.Add("Seal Cays");

		islandNames.Add("Shot Cay");

		islandNames.Add("Six Hill Cays");

		islandNames.Add("South Caicos");

		islandNames.Add("Stubb Cay");

		islandNames.Add("The Island");

		islandNames.Add("Three Mary Cays");

		islandNames.Add("Water Cay");

		islandNames.Add("West Caicos");

		islandNames.Add("West Sand Spit Island");

		islandNames.Add("White Cay");

		islandNames.Add("Barrel of Beef");

		islandNames.Add("Blinders Rocks");

		islandNames.Add("Booby Rock");

		islandNames.Add("Bovoni Cay");

		islandNames.Add("Calf Rock");

		islandNames.Add("Carval Rock");

		islandNames.Add("Cas Cay");

		islandNames.Add("Cinnamon Cay");

		islandNames.Add("Cockroach Island");

		islandNames.Add("Coculus Rock");

		islandNames.Add("Cololoba Cay");

		islandNames.Add("Congo Cay");

		islandNames.Add("Cow Rock");

		islandNames.Add("Cricket Rock");

		islandNames.Add("Current Rock");

		islandNames.Add("Dog Island");

		islandNames.Add("Dog Rocks");

		islandNames.Add("Domkirk Rock");

		islandNames.Add("Dry Rock");

		islandNames.Add("Durloe Cays");

		islandNames.Add("Dut Cheap Cay");

		islandNames.Add("Fish Cay");

		islandNames.Add("Flat Cays");

		islandNames.Add("Gorret Rock");

		islandNames.Add("Grass Cay");

		islandNames.Add("Great Saint James Island");

		islandNames.Add("Hans Lollik Island");

		islandNames.Add("Hans Lollik Rock");

		islandNames.Add("Hassel Island");

		islandNames.Add("Henley Cay");

		islandNames.Add("Inner Brass Island");

		islandNames.Add("Kalkun Cay");

		islandNames.Add("Leduck Island");

		islandNames.Add("Limestone Rock");

		islandNames.Add("Little Saint James Island");

		islandNames.Add("Lizard Rocks");

		islandNames.Add("Lovango Cay");

		islandNames.Add("Mingo Cay");

		islandNames.Add("Outer Brass Island");

		islandNames.Add("Packet Rock");

		islandNames.Add("Patricia Cay");

		// Last of five copies, at index 1094, which is the value LastIndexOf returns for this
		// name.
		islandNames.Add("Pelican Cay");

		islandNames.Add("Perkins Cay");

		islandNames.Add("Porpoise Rocks");

		islandNames.Add("Protestant Cay");

		islandNames.Add("Ramgoat Cay");

		islandNames.Add("Rata Cay");

		islandNames.Add("Rotto Cay");

		islandNames.Add("Rupert Rock");

		islandNames.Add("Ruth Island");

		islandNames.Add("Saba Island");

		islandNames.Add("Saint Croix");

		islandNames.Add("Salt Cay");

		islandNames.Add("Saltwater Money Rock");

		islandNames.Add("Sandy Point Rock");

		islandNames.Add("Shark Island");

		islandNames.Add("Skipper Jacob Rock");

		islandNames.Add("Steven Cay");

		islandNames.Add("The Stragglers");

		islandNames.Add("Sula Cay");

		islandNames.Add("Triangle Island");

		islandNames.Add("Trunk Cay");

		islandNames.Add("Turtleback Rock");

		islandNames.Add("Turtledove Cay");

		islandNames.Add("Two Brothers");

		islandNames.Add("Waterlemon Cay");

		islandNames.Add("Welk Rocks");

		// Last of four copies, at index 1120.
		islandNames.Add("West Cay");

		islandNames.Add("Whistling Cay");

		islandNames.Add("Isla Margarita");

		islandNames.Add("Los Monjes Archipelago");

		islandNames.Add("Las Aves Archipelago");

		islandNames.Add("Isla Aves");

		islandNames.Add("Los Hermanos Archipelago");

		islandNames.Add("Islas Los Frailes");

		islandNames.Add("Los Roques Archipelago");

		islandNames.Add("La Sola Island");

		islandNames.Add("La Tortuga Island");

		islandNames.Add("La Orchila");

		islandNames.Add("Blanquilla Island");

		islandNames.Add("Los Testigos Islands");

		// Final entry, at index 1134, leaving Count at 1135 when the constructor returns. An Add
		// here or later gets the next index and moves nothing. An insert or removal earlier in the
		// list shifts every later index by one, so code that keeps stored indices would then point
		// at different names.
		islandNames.Add("Isla de Patos");

	}
}

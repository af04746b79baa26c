/*
 * Builds random, made-up place names from three comma-separated word lists, using the shared
 * random source and the split and trim arrays in MockingData. Each name is a prefix word, a space,
 * then a root word with a suffix joined straight onto it.
 */
using System;

namespace Honeywell.Mocking
{
    public static class CityNames
    {
        private static string[] CityList1 = "Forest,Blue,Green,Spring,Oak,Wood,Beaver,Orchard,Summers,Port,Sun,Stone,King,Rock,Gentle,Great,New,Hicks,Washington,Grassy,Meadow,Copper,Sparrow,Raven,Birds,Aspen,Birch,Gale,West,East,Center,Diamond,Opal,Pine,Apple,Strawberry,George,Franklin,Ash,Jackson,Auburn,Hudson,River,Union,Rose,Pleasant,Happy,Clay,Fair,Marys,Lake,Church,Lincoln,Centeral,Key,Sunny,Thomas,Castle,Baron,Emerald,Clear,May,Gateway,Saint,Peters,Birch,Metro,Marys,Creek,Prince,Night,Owl,Swallow,Bear,Deer,Moose,Elk,Fern,Red,Sunflower,Peace,Brick,Ken,Ark,Dover,New,Sutten,Suller,Valentine,Meadow,White,Watson,Walt,Potters,McAllen,Allen,Wold,Coyote,Mountian,Cameron,Sugar,Reeds,Thompson,Hart,Beverly,Beaver,Goat,Sheep,Arthur,York,Calvary,Sand,Peter,Andrew,Adams,Ron,Stark,Roger,Moore,Banner,Kruger,Highland,Baker,Sanborn,Lucky,Will,William".Split(MockingData.Separator);
        /// <summary>
        /// Some suffixes begin with a space and some do not, so the root gets either a separate
        /// second word (" Grove") or a joined ending ("ville"); repeated entries here and in the
        /// root list are more likely to be picked.
        /// </summary>
        private static string[] CityList2 = " Hollow, Forest, City, Town,ville,ton, Gale, Grove, Rock, Woods,woods, Field,field, View, Bluff,view, Heights, River,land,gate, Town, Pine, Port, Land, Spring, Valley, Mines,berg, Bay,dale, Union, Gate, Beach, Fort, Lake,ford, Church, Mound, Hill, Creek, Pond, Lagoon,castle,side,berry, Deep, Haven, Park, Castle, Mill,sted, City, Villiage, Springs,ton,opolis, Point, Ridge,town, Canyon, Lookout, Cliff,borro,Shores".Split(MockingData.Separator);
        private static string[] CityList3 = "New,Old,Great,French,Port,Fort,East,West,North,South,Upper,Lower,Grand,Western,Eastern,Northern,Southern,Low,High".Split(MockingData.Separator);

        public static string LocationName()
        {
            // Example: "North" + " " + "Oak" + "ville" gives "North Oakville", while " Grove"
            // gives "North Oak Grove"; Trim removes spaces only at the two ends of the result.
            return (CityList3[MockingData.Random(CityList3.Length)]+" "+ CityList1[MockingData.Random(CityList1.Length)] + CityList2[MockingData.Random(CityList2.Length)]).Trim(MockingData.Spaces);
        }
    }
}

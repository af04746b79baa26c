/*
 * Produces random full names and turns names into initials. GetName first calls
 * MockingData.RandomBool to choose between the female and male first-name lists. It then appends a
 * space and a surname drawn from a single list shared by both.
 */
using System;
using System.Linq;
using System.Text;

namespace Honeywell.Mocking
{
    public static class PersonNames
    {
        private static string[] FemaleNames = "Abigail,Bella,Belinda,Bonita,Donatella,Ella,Ellen,Ellie,Fayre,Iowa,Isa,Jacintha,Kaytlyn,Keva,Lillie,Linda,Lynne,Lucinda,Mabel,Meadow,Orabelle,Rachel,Rosaleen,Tazanna,Yedda".Split(MockingData.Separator);
        private static string[] MaleNames = "Jacob,Michael,Joshua,Matthew,Christopher,Andrew,Daniel,Ethan,Joseph,William,Anthony,Nicholas,David,Alexander,Ryan,Tyler,James,John,Jonathan,Brandon,Christian,Dylan,Zachary,Noah,Samuel".Split(MockingData.Separator);
        private static string[] Names = "Smith,Johnson,Williams,Brown,Jones,Miller,Davis,Garcia,Rodriguez,Wilson,Martinez,Anderson,Taylor,Thomas,Hernandez,Moore,Martin,Jackson,Thompson,White,Lopez,Lee,Gonzalez,Harris,Clark,Lewis,Robinson,Walker,Perez,Hall,Young,Allen,Sanchez,Wright,King,Scott,Green,Baker,Adams,Nelson,Hill,Ramirez,Campbell,Mitchell,Roberts,Carter,Phillips,Evans,Turner,Torres,Parker".Split(MockingData.Separator);
        public static string GetName()
        {
            // RandomBool gives an even split, so female and male first names are equally likely
            // even though each list is picked from uniformly.
            return MockingData.RandomBool() ?
                FemaleNames[MockingData.Random(FemaleNames.Length)] +" " +Names[MockingData.Random(Names.Length)] :
                MaleNames[MockingData.Random(MaleNames.Length)] + " " + Names[MockingData.Random(Names.Length)];
        }

        public static string GetInitials(string name)
        {
            StringBuilder sb = new StringBuilder();
            // Empty parts are dropped, so extra or edge spaces add no letters; "Ella  Smith" gives
            // "ES", and a hyphenated part such as "Mary-Ann" gives only "M".
            foreach(var n in name.Split(MockingData.Spaces, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the first character of each part is used, upper-cased, so "de la Cruz"
                // gives "DLC".
                sb.Append(n[0].ToString().ToUpper());
            }
            return sb.ToString();
        }
    }
}

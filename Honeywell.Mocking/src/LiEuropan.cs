/*
 * Produces filler text by drawing random words from a fixed Lorem Ipsum-style sample, capitalising
 * the first word of each sentence and ending every sentence with ". ". The sentence count and word
 * count are drawn once per call, so every sentence in one result has the same number of words and
 * every paragraph has the same number of sentences. Description is a preset call to the generator.
 */
using System;
using System.Linq;
using System.Text;

namespace Honeywell.Mocking
{
    public static class LiEuropan
    {
        public static string GenerateText(int minWords, int maxWords, int minSentences, int maxSentences, int numParagraphs)
        {
            // Upper bounds are exclusive because MockingData.Random(min, max) wraps Random.Next,
            // so maxSentences and maxWords themselves never occur; min greater than max makes Next
            // throw ArgumentOutOfRangeException.
            var noSentences = MockingData.Random(minSentences, maxSentences);
            var noWords = MockingData.Random(minWords, maxWords);

            var sb = new StringBuilder();
            // Paragraphs are appended back to back with nothing between them, and the text ends
            // with a trailing ". "; zero words gives sentences that are just ". ".
            for (var p = 0; p < numParagraphs; p++)
            {
                for (var s = 0; s < noSentences; s++)
                {
                    var first =true;
                    for (var w = 0; w < noWords; w++)
                    {
                        if (w > 0)
                        {
                            sb.Append(" ");
                        }
                        // Words come from splitting on single spaces, so an entry such as
                        // "franca," keeps its comma.
                        var word = Text[MockingData.Random(Text.Length)];
                        if (first)
                        {
                            first = false;
                            sb.Append(MockingData.CamelCase(word));
                        }
                        else
                        {
                            sb.Append(word);
                        }
                    }
                    sb.Append(". ");
                }
            }
            return sb.ToString();
        }

        public static string Description()
        {
            // Because the sentence range is 1 to 2 exclusive, this always gives one sentence of 2
            // to 19 words.
            return GenerateText(2, 20, 1,2, 1);
        }

        // Some sampled text from the Lorem Ipsum "Language"
        // Lorem Ipsum dummy text used in typesetting and graphic design.
        // https://en.wikipedia.org/wiki/Lorem_ipsum
        private static string[] Text = "li europan lingues es membres del sam familie lor separat existentie es un myth por scientie musica sport etc litot europa usa li sam vocabular li lingues differe solmen in li grammatica li pronunciation e li plu commun vocabules omnicos directe al desirabilite de un nov lingua franca, on refusa continuar payar custosi traductores at solmen va esser necessi far uniform grammatica pronunciation e plu commun paroles ma quande lingues coalesce li grammatica del resultant lingue es plu simplic e regulari quam ti del coalescent lingues li nov lingua franca va esser plu simplic e regulari quam li existent europan lingues it va esser tam simplic quam occidental in fact it va esser occidental a un angleso it va semblar un simplificat angles quam un skeptic cambridge amico dit me que occidental es".Split(MockingData.Spaces);
    }
}

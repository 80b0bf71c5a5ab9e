/*
 * The texts of the user's language that the engine writes into media it makes: the name of
 * autofill tracks, the unknown artist/album and the compilations folder.
 */
namespace Torrora.Media
{
    public class LocalizedStrings
    {
        public LocalizedStrings(string autofillTrack, string unknown, string compilations)
        {
            AutofillTrack = autofillTrack;
            Unknown = unknown;
            Compilations = compilations;
        }

        public string AutofillTrack { get; private set; }

        public string Unknown { get; private set; }

        public string Compilations { get; private set; }
    }
}

/*
 * Describes the addressable memory kinds and how many addresses each offers. KindForm and
 * DescriptionForm are parallel tables whose entries line up by position, from digital input bits
 * through M float. GetCount derives each kind's size from the configured I/O counts, the system
 * memory size or the M buffer size.
 */
using System;

namespace MideZa.Logic
{
    public class MemoryInfo
    {
        /// <summary>
        /// Address templates, each paired with the DescriptionForm entry at the same index; both
        /// arrays hold eleven entries.
        /// </summary>
        public static string[] KindForm = new string[] { "IX0000", "IW0000", "QX0000", "QW0000", "AI0000", "AO0000", "SYSTEM", "MX0000", "MW0000" , "MD0000" , "MF0000"}; //%IWxxxx
        public static string[] DescriptionForm = new string[] {Resource.DigitalInputPoint + "(BIT)"
                                                            , Resource.DigitalInputPoint  + "(WORD)"
                                                            , Resource.DigitalOutputPoint + "(BIT)"
                                                            , Resource.DigitalOutputPoint + "(WORD)"
                                                            , Resource.AnalogInputPoint   + "(WORD)"
                                                            , Resource.AnalogOutputPoint  + "(WORD)"
                                                            , Resource.SystemData         + "(WORD)"
                                                            , Resource.MemoryM            + "(BIT)"
                                                            , Resource.MemoryM            + "(WORD)"
                                                            , Resource.MemoryM            + "(DWORD)"
                                                            , Resource.MemoryM            + "(FLOAT)" };

        /// <summary>
        /// Size of M memory in words; it is public and writable, and GetCount reads it on every
        /// call, so changing it changes the MX, MW, MD and MF counts.
        /// </summary>
        public static int MAX_MEMORY_BUFFER = 500;

        /// <summary>
        /// Word forms of digital I/O divide the bit count by 16 with integer division, so 40 inputs
        /// give 2 IW words and the last 8 bits have no word address. MD and MF get half the M
        /// words, 250 with the default of 500, and MX gets 8000 bits. Unknown kinds yield 0.
        /// </summary>
        public static int GetCount(MemoryKind memoryKind)
        {
            switch (memoryKind)
            {
                case MemoryKind.IX:
                    return (Config.nDICount);
                case MemoryKind.IW:
                    return (Config.nDICount / 16);
                case MemoryKind.QX:
                    return (Config.nDOCount);
                case MemoryKind.QW:
                    return (Config.nDOCount / 16);
                case MemoryKind.AI:
                    return (Config.nAICount);
                case MemoryKind.AO:
                    return (Config.nAOCount);
                case MemoryKind.SYSTEM:
                    return (SystemMemory.Count);
                case MemoryKind.MX:
                    return (MAX_MEMORY_BUFFER * 16); //M비트는 500(워드) X 16비트
                case MemoryKind.MW:
                    return (MAX_MEMORY_BUFFER);
                case MemoryKind.MD:
                    return (MAX_MEMORY_BUFFER / 2);
                case MemoryKind.MF:
                    return (MAX_MEMORY_BUFFER / 2);
                default:
                    return 0; 

            }           
        }

    }
}

/*
 * Assigns each processor model a numeric code; the codes are sparse, in clusters 0–1, 8–17 and
 * 32–33.
 */
namespace who.LonMark.Xif
{
    public enum ProtocolProcessorModel
    {
        Neuron3150ChipOrFT3150SmartTransceiver = 0,
        PL3150SmartTransceiver = 1,
        Neuron3120Chip = 8,
        Neuron3120E1Chip = 9,
        Neuron3120E2Chip = 10,
        Neuron3120E3Chip = 11,
        Neuron3120A20Chip = 12,
        Neuron3120E5Chip = 13,
        NeuronCY3120E4ChipOrFT3120SmartTransceiver = 14,
        PL3120E4SmartTransceiver = 15,
        NeuronCY7C53120L8Chip = 16,
        PL3170SmartTransceiver = 17,
        FT5000SmartTransceiver = 32,
        Neuron5000Chip = 33,
        /// <summary>
        /// Sits well apart from the clusters at 128, so a range check on the clustered codes needs
        /// to treat it separately.
        /// </summary>
        NotANeuronChipOrSmartTransceiver = 128,
    }
}

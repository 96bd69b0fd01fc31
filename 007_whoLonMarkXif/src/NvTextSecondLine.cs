/*
 * Defines the second text line of a network-variable section as thirteen fields. They are an
 * offline-update flag, two constant fields titled "One" and "63" whose two numbers are equal,
 * direction and default service type enumerations, and eight flags. The flags cover whether
 * service type, authentication and priority are on by default or changeable, plus polling,
 * synchronization and configuration class. The properties expose every field except the two
 * constants by fixed position, so the array order must not change.
 */
namespace who.LonMark.Xif
{
    public class NvTextSecondLine : FieldLine
    {
        public NvTextSecondLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                          Value     Minimum   Maximum
                new BooleanField("Updated only when offline"),
                new Field("One", 1, 1),
                new Field("63", 63, 63),
                new EnumField<NvDirection>("Network variable direction"),
                new EnumField<ServiceType>("Default service type"),
                new BooleanField("Service type can be changed in the field"),
                new BooleanField("Use authentication by default"),
                new BooleanField("Authentication can be changed in the field"),
                new BooleanField("Priority use by default"),
                new BooleanField("Priority can be changed in the field"),
                new BooleanField("Polls / must be polled"),
                new BooleanField("Is synchronized"),
                new BooleanField("Is configuration class"),
            });
        }

        public BooleanField OnlyUpdatedOffline { get { return Fields[0] as BooleanField; } }
        public EnumField<NvDirection> Direction { get { return Fields[3] as EnumField<NvDirection>; } }
        public EnumField<ServiceType> DefaultServiceType { get { return Fields[4] as EnumField<ServiceType>; } }
        public BooleanField ServiceTypeChangeable { get { return Fields[5] as BooleanField; } }
        public BooleanField AuthenticationByDefault { get { return Fields[6] as BooleanField; } }
        public BooleanField AuthenticationChangeable { get { return Fields[7] as BooleanField; } }
        public BooleanField PriorityByDefault { get { return Fields[8] as BooleanField; } }
        public BooleanField PriorityChangeable { get { return Fields[9] as BooleanField; } }
        public BooleanField PollsOrMustBePolled { get { return Fields[10] as BooleanField; } }
        public BooleanField IsSynchronized { get { return Fields[11] as BooleanField; } }
        public BooleanField IsConfigurationClass { get { return Fields[12] as BooleanField; } }
    }
}

/// <summary>
/// Small int-backed enums for numbered result codes, an on/off toggle, read and write stages,
/// transfer direction and step phases.
/// </summary>
internal enum ResultCode : int {
    FirstCode = 1950,
    SecondCode = 1951,
    ThirdCode = 1952,
}

internal enum ToggleState : int {
    Disabled = 0,
    Enabled = 1,
}

internal enum ReadStage : int {
    Idle = 0,
    Reading = 1,
    Writing = 2,
    Finished = 3,
}

internal enum TransferDirection : int {
    Inbound = 0,
    Outbound = 1,
}

internal enum StepPhase : int {
    Start = 0,
    Middle = 1,
    End = 2,
}

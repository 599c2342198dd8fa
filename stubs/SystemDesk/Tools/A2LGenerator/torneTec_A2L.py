# Stand-in for the host's A2L generator script (SystemDesk Tools/A2LGenerator/torneTec_A2L.py).
# The Python execution stand-in (stubs/SystemDesk/Core/Scripting.cs) runs this module through its host-side
# stand-in torneTec.SystemDesk.Tools.A2LGenerator.A2LGeneratorScript (stubs/SystemDesk/Tools/A2LGenerator.cs).

def Execute(input):
    """Writes input.A2LFileName from input.A2LTemplateFile and the selected implementations' McSupport data."""

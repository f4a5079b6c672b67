#!/usr/bin/env python3
"""Writes the content that mgcb can't build here into the game's content output folder (argv[1]):
the compiled effects Effects/Particle and Effects/Red (MonoGame DesktopGL MGFX XNBs holding GLSL,
read by MonoGame's EffectReader), and the XACT files Audio/boringaudio.xgs, "Audio/Wave Bank.xwb"
and "Audio/Sound Bank.xsb" (read by MonoGame's AudioEngine, WaveBank and SoundBank). The music is
a plain placeholder tone."""
import math, os, struct, sys

out = sys.argv[1]


def string(s):
    """A .NET BinaryWriter string: 7-bit encoded length, then UTF-8."""
    data, n, prefix = s.encode(), len(s.encode()), b''
    while n >= 0x80:
        prefix += bytes([n & 0x7F | 0x80])
        n >>= 7
    return prefix + bytes([n]) + data


def save(name, data):
    path = os.path.join(out, name)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


# ---------------------------------------------------------------- effects
FIXUP = """
    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
"""

# Particle: each vertex is a corner of a quad that faces the camera. The corner is the texture
# coordinate, the quad's side the point size. View and Projection fill vs_uniforms_vec4[0..7].
PARTICLE_VS = """uniform vec4 vs_uniforms_vec4[8];
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
attribute vec4 vs_v2;
varying vec4 vTexCoord0;
void main()
{
    vec4 p = vec4(vs_v0.xyz, 1.0);
    vec4 v = vec4(dot(p, vs_uniforms_vec4[0]), dot(p, vs_uniforms_vec4[1]), dot(p, vs_uniforms_vec4[2]), dot(p, vs_uniforms_vec4[3]));
    v.xy += (vs_v1.xy - 0.5) * vs_v2.x;
    gl_Position = vec4(dot(v, vs_uniforms_vec4[4]), dot(v, vs_uniforms_vec4[5]), dot(v, vs_uniforms_vec4[6]), dot(v, vs_uniforms_vec4[7]));
    vTexCoord0 = vs_v1;
""" + FIXUP + "}\n"

PARTICLE_PS = """uniform sampler2D ps_s0;
varying vec4 vTexCoord0;
void main()
{
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy);
}
"""

# Red: a pixel shader alone, for SpriteBatch, which keeps its own vertex shader.
RED_PS = """uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;
void main()
{
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor * vec4(1.0, 0.0, 0.0, 1.0);
}
"""


def shader(vertex, code, sampler_parameter=None, cbuffers=(), attributes=()):
    data = struct.pack('<?i', vertex, len(code)) + code.encode()
    if sampler_parameter is None:
        data += bytes([0])
    else:  # one 2D sampler in texture and sampler slot 0, with no state of its own
        data += bytes([1, 0, 0, 0, 0]) + string('ps_s0') + bytes([sampler_parameter])
    data += bytes([len(cbuffers)] + list(cbuffers))
    data += bytes([len(attributes)])
    for name, usage in attributes:
        data += string(name) + bytes([usage, 0]) + struct.pack('<h', 0)
    return data


def parameter(name, matrix):
    if matrix:  # class Matrix, type Single, 4x4, identity
        head, size, data = bytes([2, 3]), bytes([4, 4]), struct.pack('<16f', *[float(i % 5 == 0) for i in range(16)])
    else:  # class Object, type Texture2D
        head, size, data = bytes([3, 7]), bytes([0, 0]), b''
    return head + string(name) + string('') + struct.pack('<i', 0) + size + struct.pack('<ii', 0, 0) + data


def effect(name, key, cbuffers, shaders, parameters, vs, ps):
    mgfx = b'MGFX' + bytes([10, 0]) + struct.pack('<i', key)
    mgfx += struct.pack('<i', len(cbuffers))
    for cname, size, members in cbuffers:
        mgfx += string(cname) + struct.pack('<hi', size, len(members))
        for index, offset in members:
            mgfx += struct.pack('<iH', index, offset)
    mgfx += struct.pack('<i', len(shaders)) + b''.join(shaders)
    mgfx += struct.pack('<i', len(parameters)) + b''.join(parameters)
    mgfx += struct.pack('<i', 1) + string('Technique1') + struct.pack('<i', 0)
    mgfx += struct.pack('<i', 1) + string('Pass1') + struct.pack('<iii', 0, vs, ps) + bytes([0, 0, 0])
    mgfx += b'MGFX'
    reader = string('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework')
    body = bytes([1]) + reader + struct.pack('<i', 0) + bytes([0, 1]) + struct.pack('<i', len(mgfx)) + mgfx
    save('Effects/%s.xnb' % name, b'XNBd' + bytes([5, 0]) + struct.pack('<i', 10 + len(body)) + body)


effect('Particle', 0x5053, [('vs_uniforms_vec4', 128, [(0, 0), (1, 64)])],
       [shader(True, PARTICLE_VS, cbuffers=[0], attributes=[('vs_v0', 0), ('vs_v1', 2), ('vs_v2', 10)]),
        shader(False, PARTICLE_PS, sampler_parameter=2)],
       [parameter('View', True), parameter('Projection', True), parameter('theTexture', False)], 0, 1)
effect('Red', 0x5245, [], [shader(False, RED_PS, sampler_parameter=0)], [parameter('Texture', False)], -1, 0)

# ---------------------------------------------------------------- XACT
ZERO_DB = 0xB4
CATEGORIES = ['Default', 'Music']
CUES = ['Boringtitle', 'menu']  # both loop, in the Music category
BANK = 'Wave Bank'
RATE = 22050


def tone(freq, seconds):
    n = int(RATE * seconds)
    return b''.join(struct.pack('<h', int(3000 * math.sin(2 * math.pi * freq * i / RATE))) for i in range(n))


# Settings: a 77-byte header, then the categories, then their names. There are no variables, RPC
# curves or DSP presets.
names = b''.join(c.encode() + b'\0' for c in CATEGORIES)
cats = 77
cat_names = cats + 10 * len(CATEGORIES)
end = cat_names + len(names)
xgs = b'XGSF' + struct.pack('<HHHIIB', 0, 42, 0, 0, 0, 1)
xgs += struct.pack('<7H', len(CATEGORIES), 0, 0, 0, 0, 0, 0)
xgs += struct.pack('<11I', cats, end, 0, 0, 0, 0, cat_names, end, 0, 0, 0)
for c in CATEGORIES:  # no instance limit, no fades, 0 dB, public (and background music)
    xgs += struct.pack('<BHHBHBB', 0xFF, 0, 0, 0, 0, ZERO_DB, 3 if c == 'Music' else 2)
save('Audio/boringaudio.xgs', xgs + names)

# Wave bank: in memory, 16-bit mono PCM, one wave per cue.
waves = [tone(220, 1.0), tone(330, 1.0)]
meta = 52 + 84
play = meta + 24 * len(waves)
region = b''.join(waves)
xwb = b'WBND' + struct.pack('<ii', 46, 44)
xwb += struct.pack('<10i', 52, 84, meta, 24 * len(waves), 0, 0, 0, 0, play, len(region))
xwb += struct.pack('<ii', 0, len(waves)) + BANK.encode().ljust(64, b'\0') + struct.pack('<iii', 24, 0, 4)
offset = 0
for w in waves:
    fmt = 0 | 1 << 2 | RATE << 5 | 2 << 23 | 1 << 31
    xwb += struct.pack('<iIiiii', len(w) // 2 << 4, fmt, offset, len(w), 0, 0)
    offset += len(w)
save('Audio/Wave Bank.xwb', xwb + region)

# Sound bank: a 74-byte header, the wave bank name, the cue names, the complex cues, then for each
# cue a complex sound with one clip whose one event plays its wave looping (loop count 255).
cue_names = b''.join(c.encode() + b'\0' for c in CUES)
bank_names = 74
cue_names_at = bank_names + 64
complex_at = cue_names_at + len(cue_names)
sounds_at = complex_at + 15 * len(CUES)
events_at = sounds_at + 19 * len(CUES)
xsb = b'SDBK' + struct.pack('<HHHIIB', 0, 43, 0, 0, 0, 1)
xsb += struct.pack('<HHHHBHHH', 0, len(CUES), 0, len(CUES), 1, len(CUES), len(cue_names), 0)
xsb += struct.pack('<10I', 0, complex_at, cue_names_at, 0, 0, 0, bank_names, 0, 0, sounds_at)
xsb += BANK.encode().ljust(64, b'\0') + cue_names
for i in range(len(CUES)):
    xsb += struct.pack('<BIIBHHB', 0x04, sounds_at + 19 * i, 0, 0xFF, 0, 0, 0)
for i in range(len(CUES)):
    xsb += struct.pack('<BHBhBHB', 0x01, CATEGORIES.index('Music'), ZERO_DB, 0, 0, 0, 1)
    xsb += struct.pack('<BIHH', ZERO_DB, events_at + 17 * i, 0, 0)
for i in range(len(CUES)):
    xsb += struct.pack('<BIH', 1, 1, 0) + struct.pack('<BBHBBHH', 0, 0, i, 0, 255, 0, 0)
save('Audio/Sound Bank.xsb', xsb)

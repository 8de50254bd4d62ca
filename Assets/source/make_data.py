#!/usr/bin/env python3
# Makes the binary data of Assets/ from the readable sources beside this script:
#   local_start_EN.txt            -> Resources/local/local_start_EN.bytes
#   local_data_EN.txt, local_script_EN.txt, local_profanity_EN.txt
#                                 -> AssetBundles/force/<same name>.bytes
#   tables.txt                    -> AssetBundles/force/game_formats.xml and game_data.bytes
#   m_###.txt                     -> AssetBundles/map/m_###.bytes
#   sprites.txt                   -> AssetBundles/<bundle>/<name>.bytes (blank sprite data), blank images
# Run: python3 Assets/source/make_data.py
import glob
import os
import struct
import zlib

SRC = os.path.dirname(os.path.abspath(__file__))
ASSETS = os.path.dirname(SRC)
FORCE = os.path.join(ASSETS, "AssetBundles", "force")
MAP = os.path.join(ASSETS, "AssetBundles", "map")
LIMIT = 1024  # Common.GetString buffer size: a longer key or value would not fit


def lines(name):
    with open(os.path.join(SRC, name), encoding="utf-8") as f:
        for line in f:
            line = line.rstrip("\r\n")
            if line.strip() and not line.startswith("#"):
                yield line


def write(path, data):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)
    print("%s (%d bytes)" % (os.path.relpath(path, ASSETS), len(data)))


def text_record(text):
    b = text.encode("utf-8")
    if len(b) > LIMIT:
        raise SystemExit("longer than %d bytes: %s" % (LIMIT, text[:40]))
    return struct.pack("<i", len(b)) + b


def localization(name):
    # [int32 key length][key][int32 value length][value] per record
    out = b""
    keys = set()
    for line in lines(name):
        key, value = line.split("=", 1)
        if key in keys:
            raise SystemExit("%s: key %s twice" % (name, key))
        keys.add(key)
        out += text_record(key) + text_record(value)
    return out, keys


def profanity(name):
    # [int32 length][word] per word
    return b"".join(text_record(w.strip()) for w in lines(name))


def tables(name):
    version = 0
    order = []
    cur = None
    for line in lines(name):
        word = line.split()
        if word[0] == "version":
            version = int(word[1])
        elif word[0] == "table":
            cate, typ, cols, count = (int(v) for v in word[1:5])
            cur = {"cate": cate, "type": typ, "cols": cols, "count": count, "rows": {}}
            order.append(cur)
        else:
            no, values = line.split(":", 1)
            values = [int(v) for v in values.split()]
            if int(no) >= cur["count"] or len(values) > cur["cols"]:
                raise SystemExit("row out of table %d/%d: %s" % (cur["cate"], cur["type"], line))
            cur["rows"][int(no)] = values
    data = struct.pack("<q", version)
    xml = ['<?xml version="1.0" encoding="utf-8"?>', "<DataFormats>", "  <Formats>"]
    for t in order:
        start = len(data)
        for no in range(t["count"]):
            values = t["rows"].get(no, []) + [0] * t["cols"]
            data += struct.pack("<%di" % t["cols"], *values[:t["cols"]])
        sizes = "".join("<int>%d</int>" % (4 * (i + 1)) for i in range(t["cols"]))
        xml += ["    <DataFormat>",
                "      <StartOffset>%d</StartOffset>" % start,
                "      <Count>%d</Count>" % t["count"],
                "      <RowSize>%d</RowSize>" % (4 * t["cols"]),
                "      <Category>%d</Category>" % t["cate"],
                "      <Type>%d</Type>" % t["type"],
                "      <OffsetSizes>%s</OffsetSizes>" % sizes,
                "    </DataFormat>"]
    xml += ["  </Formats>", "</DataFormats>", ""]
    return "\n".join(xml).encode("utf-8"), data


def game_map(name):
    tile = None
    grid = []
    monsters = b""
    count = 0
    for line in lines(name):
        if line.startswith("tile "):
            tile = [int(v) for v in line.split()[1:]]
        elif line.startswith("monster "):
            # Monster.Monster_Load: int code, byte layer, byte, short attribute, short x, short y
            # (respawn point in pixels), byte, short, short
            code, x, y = (int(v) for v in line.split()[1:])
            monsters += struct.pack("<iBBhhhBhh", code, 2, 0, 0, x, y, 0, 0, 0)
            count += 1
        else:
            grid.append(line)
    width, height = len(grid[0]), len(grid)
    att = {".": 0, "X": 1, "0": 10, "1": 11, "2": 12, "3": 13}
    out = struct.pack("<hhBhhhB", width, height, *tile)
    for row in grid:
        if len(row) != width:
            raise SystemExit("%s: rows differ in length" % name)
        out += bytes(att[c] for c in row)
    out += struct.pack("<6h", 0, 0, count, 0, 0, 0) + monsters
    return out


def blank_sprite(animations, act, hit, touch):
    # SpriteLoader._LoadSprite layout: a placeholder that draws nothing. One 1x1 single sprite, one
    # multi sprite of it, and `animations` animations of one frame each; the frames of the
    # animations in `hit` are attack frames with the touch rectangle `touch` (left top width height).
    out = struct.pack("<7h", 1, 1, 1, 1, 1, 1, animations)
    out += struct.pack("<4h", 0, 0, 1, 1)
    out += struct.pack("<B3hB3hBB", 1, 0, 0, 0, 0, 0, 100, 100, 255, 0)
    for no in range(animations):
        atk = 1 if no in hit else 0
        out += struct.pack("<B3h4h2hBBB3hB4BB4hBB", 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0,
                           0, 0, 100, 100, 255, 0, 0, 0, 0, atk, 0, 0, 0, 0, 0, 0)
        out += struct.pack("<B4h", 1, *touch) if atk else b"\0"
    out += struct.pack("<BB", 1, len(act)) + bytes(act)
    return out


def blank_png():
    # A 1x1 fully transparent PNG.
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 1, 1, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(b"\0\0\0\0\0")) + chunk(b"IEND", b""))


def sprites(name):
    # <bundle> <name> <animations> [act=a,b,..] [hit=first-last] [touch=left,top,width,height]
    # or <bundle> <name>.png: a blank image
    for line in lines(name):
        word = line.split()
        if word[1].endswith(".png"):
            yield word[0], word[1], blank_png()
            continue
        opt = dict(w.split("=", 1) for w in word[3:])
        act = [int(v) for v in opt["act"].split(",")] if "act" in opt else []
        first, last = (int(v) for v in opt.get("hit", "0--1").split("-", 1))
        touch = [int(v) for v in opt.get("touch", "0,0,0,0").split(",")]
        yield word[0], word[1], blank_sprite(int(word[2]), act, range(first, last + 1), touch)


def main():
    start, _ = localization("local_start_EN.txt")
    write(os.path.join(ASSETS, "Resources", "local", "local_start_EN.bytes"), start)
    data, data_keys = localization("local_data_EN.txt")
    script, script_keys = localization("local_script_EN.txt")
    if data_keys & script_keys:
        raise SystemExit("keys in both data and script: %s" % sorted(data_keys & script_keys))
    write(os.path.join(FORCE, "local_data_EN.bytes"), data)
    write(os.path.join(FORCE, "local_script_EN.bytes"), script)
    write(os.path.join(FORCE, "local_profanity_EN.bytes"), profanity("local_profanity_EN.txt"))
    formats, game_data = tables("tables.txt")
    write(os.path.join(FORCE, "game_formats.xml"), formats)
    write(os.path.join(FORCE, "game_data.bytes"), game_data)
    for path in sorted(glob.glob(os.path.join(SRC, "m_*.txt"))):
        name = os.path.splitext(os.path.basename(path))[0]
        write(os.path.join(MAP, name + ".bytes"), game_map(os.path.basename(path)))
    for bundle, name, data in sprites("sprites.txt"):
        write(os.path.join(ASSETS, "AssetBundles", bundle, name if name.endswith(".png") else name + ".bytes"), data)


if __name__ == "__main__":
    main()

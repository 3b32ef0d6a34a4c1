#!/usr/bin/env python3
"""Writes Table/<Name>.bytes from Table/src/data.txt, with the column types of ../Resources/TableRes.txt.

Layout read by Table.ReadTableData: Int32 record count, then per record one value per column, in order:
int/float as 4 little-endian bytes, string as BinaryWriter writes it (7-bit encoded length + UTF-8).
Run: python3 make_tables.py
"""
import os, re, struct

HERE = os.path.dirname(os.path.abspath(__file__))
SCHEMA = os.path.join(HERE, '..', 'Resources', 'TableRes.txt')


def read_schema(path):
    """Table name -> column types, matched on the same substrings as Table.InitTableDataStructMapA."""
    tables, name, cols = {}, None, None
    for line in open(path, encoding='utf-8').read().split('\n'):
        if 'struct' in line:
            name, cols = re.search(r'(\w+Table)\b', line).group(1), []
        elif '}' in line:
            tables[name] = cols
        else:
            for t in ('int', 'float', 'string'):
                if t + ' ' in line:
                    cols.append(t)
                    break
    return tables


def pack(kind, text):
    if kind == 'int':
        return struct.pack('<i', int(text))
    if kind == 'float':
        return struct.pack('<f', float(text))
    data = ('' if text == '""' else text).encode('utf-8')
    n, head = len(data), b''
    while n >= 0x80:
        head, n = head + bytes([n & 0x7F | 0x80]), n >> 7
    return head + bytes([n]) + data


def main():
    schema = read_schema(SCHEMA)
    rows, name = {}, None
    for num, line in enumerate(open(os.path.join(HERE, 'Table', 'src', 'data.txt'), encoding='utf-8'), 1):
        line = line.rstrip('\r\n')
        if not line or line.startswith('#'):
            continue
        if re.fullmatch(r'\[\w+\]', line):
            name = line[1:-1]
            rows[name] = []
            continue
        fields = line.split('\t')
        if len(fields) != len(schema[name]):
            raise SystemExit('data.txt:%d: %s has %d columns, not %d' % (num, name, len(schema[name]), len(fields)))
        rows[name].append(b''.join(pack(k, f) for k, f in zip(schema[name], fields)))
    missing = set(schema) - set(rows)
    if missing:
        raise SystemExit('no rows section for ' + ', '.join(sorted(missing)))
    for name, recs in rows.items():
        with open(os.path.join(HERE, 'Table', name + '.bytes'), 'wb') as f:
            f.write(struct.pack('<i', len(recs)) + b''.join(recs))
        print('%-34s %3d rows' % (name, len(recs)))


main()

#!/usr/bin/env python3
"""Stand-in for the maker's HTTP API, which can't be reached from here.

An HTTP server on 127.0.0.1 that NorvaLia.WM6 reaches as its HTTP proxy (http_proxy), so the
program's host names stay as they are. It answers the startup check (syscheck.htm), the market API
(rest/api2.do: getAdsMainPage and getAdsDetailPage), the signed gateway (router/rest:
norvalia.itemcats.get) from data.json, and serves the pictures that data.json names from images/.
Its first line on standard output is the port it listens on; each request is logged on stderr.
Settings: API_APP_SECRET, the secret the gateway checks signs with (default the program's own).
"""
import hashlib
import json
import os
import sys
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
APP_SECRET = os.environ.get("API_APP_SECRET", "YOUR_APP_SECRET")

with open(os.path.join(HERE, "data.json"), encoding="utf-8") as f:
    DATA = json.load(f)


def read_data(text):
    return {k: str(v) for k, v in json.loads(text).items()}


def page(items, data, default_size):
    start = int(data.get("startIndex") or 0)
    size = int(data.get("pageSize") or default_size)
    return items[start:start + size]


def server_time():
    return time.strftime("%Y-%m-%d %H:%M:%S")


def ads_main_page(data):
    found = [a for a in DATA["activities"] if a["type"] == data.get("type")]
    items = [dict(a, areaCode="kjava_activity_area") for a in page(found, data, 20)]
    return {"data": {"items": {"kjava_activity_area": items}, "serverTime": server_time()}}


def ads_detail_page(data):
    found = DATA["details"].get(data.get("pid"), [])
    items = [{"data": item, "id": item["itemId"], "pid": data.get("pid"), "type": data.get("type")}
             for item in page(found, data, 20)]
    return {"data": {"total": str(len(found)), "sum": str(len(items)), "items": items,
                     "serverTime": server_time()}}


MARKET = {
    "com.norvalia.client.api.market.getAdsMainPage": ads_main_page,
    "com.norvalia.client.api.market.getAdsDetailPage": ads_detail_page,
}


def market(query):
    api = query.get("api", "")
    answer = {"api": api, "v": "*"}
    if api not in MARKET:
        answer["ret"] = ["FAIL_API_NOT_FOUND::未知的接口 " + api]
        return answer
    answer.update(MARKET[api](read_data(query.get("data", "{}"))))
    answer["ret"] = ["SUCCESS::调用成功"]
    return answer


def sign(params):
    text = "".join(k + v for k, v in sorted(params.items()) if k != "sign")
    return hashlib.md5((APP_SECRET + text + APP_SECRET).encode("utf-8")).hexdigest().upper()


def error_response(code, msg):
    return {"error_response": {"code": code, "msg": msg}}


def gateway(query):
    if query.get("sign") != sign(query):
        return error_response(25, "Invalid signature")
    if query.get("method") != "norvalia.itemcats.get":
        return error_response(22, "Invalid method")
    parents = {c["parent_cid"] for c in DATA["categories"]}
    cats = [dict(c, is_parent=c["cid"] in parents) for c in DATA["categories"]
            if str(c["parent_cid"]) == query.get("parent_cid")]
    return {"itemcats_get_response": {"item_cats": {"item_cat": cats}}}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = dict(parse_qsl(url.query, keep_blank_values=True))
        if url.path.endswith("/syscheck.htm"):
            self.answer(200, "text/plain", b"OK")
        elif url.path == "/rest/api2.do":
            self.answer_json(market(query))
        elif url.path == "/router/rest":
            self.answer_json(gateway(query))
        else:
            picture = os.path.join(HERE, "images", os.path.basename(url.path))
            if url.path.endswith(".png") and os.path.isfile(picture):
                with open(picture, "rb") as f:
                    self.answer(200, "image/png", f.read())
            else:
                self.answer(404, "text/plain", b"not found")

    def answer_json(self, value):
        self.answer(200, "application/json; charset=utf-8", json.dumps(value, ensure_ascii=False).encode("utf-8"))

    def answer(self, status, content_type, body):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write("api stand-in: %s\n" % (format % args))
        sys.stderr.flush()


def main():
    server = ThreadingHTTPServer(("127.0.0.1", 0), Handler)
    print(server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
